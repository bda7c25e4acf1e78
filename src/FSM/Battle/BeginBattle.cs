/*
 * Starts a battle once it is loaded. OnEnable stamps BeginBattle as the event time and raises that
 * battle event; if an event took control through fsm.OnEvent it stops here, and the OnEvent state
 * later sends BEGINBATTLE to enter again. Otherwise SetBeginBattle, with short awaited pauses
 * between steps, points the battle camera at the grid, turns every unit toward its nearest enemy,
 * hides the loading screen and starts the black-screen fade, whose callback sends FINISHED.
 */
using static Fenratro.Components.GameCamera;
using Fenratro.Data;
using Fenratro.FSM.Main;
using Fenratro.UI;
using BehaviourMachine;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using Fenratro.Battle;

namespace Fenratro.FSM.Battle
{
    public class BeginBattle : BattleState
    {
        public bool IsFade = false;
        protected override void OnEnable()
        {
            fsm.Time = BattleEventToggleTime.BeginBattle;
            fsm.OnBattleEvent(BattleEventToggleTime.BeginBattle);

            if (fsm.OnEvent)
                return;

            SetBeginBattle();
        }

        public async void SetBeginBattle()
        {
            await 0.5f;
            BattleCamera.SetBattleCamera();
            BattleCamera.Mode = CameraMode.Battle;
            BattleCamera.Target = Manager.GridGenerator.transform;
            Debug.Log("戰鬥攝影機設置 : " + BattleCamera.Mode);
            await 0.1f;
            FacedToNearestEnemy();
            await 0.1f;
            fsm.UI.HideLoading();
            Game.UI.Get<UIBlackScreen>().DoFade(true, 1f, OnFadeComplete);
        }

        public void OnFadeComplete()
        {
            SendEvent("FINISHED");
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        [Fenratro.Utility.Button]
        public void FacedToNearestEnemy()
        {
            FacedToNearestEnemy(fsm.UnitGenerator.WuxiaUnits);
        }
        void FacedToNearestEnemy(List<WuxiaUnit> unit)
        {
            for (int i = 0; i < unit.Count; i++)
            {
                fsm.BattleManager.FacedToNearestEnemy(unit[i]);
            }
        }
    }

}
