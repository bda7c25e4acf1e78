/*
 * Runs the main state machine's battle state. OnEnable records the camera and fades out, then
 * Execute either starts a new battle, returns to a battle after a map load, or leaves. A new
 * battle stores its id and saves to the battle save file. If the battle map differs from the
 * current map, Execute sends LOADING and sets battleLoading so the disable that follows is
 * ignored; a later Execute without battle args then calls StartBattle. OnDisable tears the battle
 * down, shows the player model and writes the camera info back, unless a load is pending or the
 * battle manager still reports a battle.
 */
using Artemis;
using Fenratro.Actor;
using Fenratro.Components;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.FSM.Battle;
using Fenratro.Global;
using Fenratro.UI;
using Fenratro.Utility;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fenratro.FSM.Main
{
    public class InBattle : MainState
    {
        /// <summary>
        /// Battle state machine instance made by StartBattle; Execute destroys any leftover one at
        /// once, OnDisable destroys it after 0.3 seconds.
        /// </summary>
        GameObject battleFSM;

        /// <summary>
        /// Kept across the LOADING round trip so that an Execute without args can start this
        /// battle.
        /// </summary>
        string battleId;

        /// <summary>
        /// Set by OnDisable once the battle is over, so an Execute without args exits instead of
        /// restarting; Initialization clears it.
        /// </summary>
        bool battleEnd;

        /// <summary>
        /// True only from sending LOADING until the next OnDisable, which clears it and returns
        /// early so the loading trip does not end the battle.
        /// </summary>
        bool battleLoading;

        protected override void OnEnable()
        {
            GameCamera gameCam = Game.MainCamera;
            Debug.Log("進戰鬥紀錄 ~~~~~~~~~~~~: " + gameCam.Mode.ToString());
            RecordCameraInfo();

            BlackScreenFadeOut(Execute);

            GameGlobal.IsInBattle = true;
        }

        /// <summary>
        /// Reloads the save made by Initialization before the battle, behind a fade-out, and closes
        /// the battle UI.
        /// </summary>
        public void ReStartBattle()
        {
            BlackScreenFadeOut();
            Game.LoadAsync(GameConfig.BattleSaveFile);
            Game.UI.Close<UIBattle>();
        }

        void Execute()
        {
            // Removed immediately so a battle machine from an earlier entry cannot run next to the
            // new one.
            if (battleFSM != null)
            {
                // 確保戰鬥狀態機被移除掉
                UnityEngine.Object.DestroyImmediate(battleFSM);
                battleFSM = null;
                Game.BattleStateMachine = null;
            }

            NpcPause(false);
            UI.HideAll();
            var entity = EntityManager.GetPlayerEntity();
            entity.GetComponent<ObjectComponent>().Model.SetActive(false);

            BattleEventArgs args = fsm.eventArgs as BattleEventArgs;

            // No battle args means re-entry: start the stored battle unless it has ended or no id
            // was ever set.
            if (args == null)
            {
                if (battleEnd || string.IsNullOrEmpty(battleId))
                {
                    ExitBattle();
                }
                else
                {
                    StartBattle();
                }

                return;
            }

            if (string.IsNullOrEmpty(args.BattleId))
            {
                Logger.Log("進入戰鬥時出問題, 沒有戰鬥編號", Logger.LogLevel.ERROR, "white");
                ExitBattle();
                return;
            }

            Initialization(args.BattleId);

            var area = Data.Get<BattleArea>(battleId);

            var battleGrid = Data.Get<BattleGrid>(area?.BattleMap);

            // A missing grid or empty map id ends the battle here instead of loading anything.
            if (string.IsNullOrEmpty(battleGrid?.MapId))
            {
                Logger.Log("進入戰鬥時出問題, 沒有戰鬥場景編號", Logger.LogLevel.ERROR, "white");
                ExitBattle();
                return;
            }

            // Same map starts at once; otherwise the battle map loads first and StartBattle runs
            // when this state is entered again.
            if (battleGrid.MapId == GameData.MapId)
            {
                StartBattle();
            }
            else
            {
                LoadingEventArgs arg = new LoadingEventArgs();
                arg.MapId = battleGrid.MapId;
                arg.LoadType = LoadType.Default;
                battleLoading = true;
                SendEvent("LOADING", arg);
            }

        }

        void Initialization(string battleId)
        {
            this.battleId = battleId;
            battleFSM = null;
            battleEnd = false;

            // 記錄戰鬥前 存檔
            Game.SaveAsync(GameConfig.BattleSaveFile);

        }

        void StartBattle()
        {
            // 戰鬥狀態機
            GameObject battlePrefab = Resource.Load<GameObject>(GameConfig.BattleFSMPath);
            if (battlePrefab == null)
            {
                Logger.Log(string.Format("找不到路徑: {0} 的prefab", GameConfig.BattleFSMPath), Logger.LogLevel.ERROR, "white");
                ExitBattle();
                return;
            }

            // The battle is started and published through Game.BattleStateMachine only when the
            // instance has a BattleStateMachine component.
            battleFSM = battlePrefab.Instantiate();
            var fsm = battleFSM.GetComponent<BattleStateMachine>();
            if (fsm)
            {
                fsm.StartBattle(battleId);
                Game.BattleStateMachine = fsm;
            }
        }

        void ExitBattle()
        {
            SendEvent("BATTLE_END");
        }

        protected override void OnDisable()
        {
            if (battleLoading)
            {
                battleLoading = false;
                return;
            }

            // While the battle manager still reports a battle, nothing is torn down.
            if (Game.BattleStateMachine != null &&
                Game.BattleStateMachine.BattleManager.InBattle)
                return;

            battleEnd = true;

            if (battleFSM != null)
            {
                // 確保戰鬥狀態機被移除掉
                UnityEngine.Object.Destroy(battleFSM, 0.3f);
                battleFSM = null;
                Game.BattleStateMachine = null;
            }

            var entity = EntityManager.GetPlayerEntity();
            if (entity != null)
            {
                var model = entity.GetComponent<ObjectComponent>().Model;
                if (model != null) model.SetActive(true);
            }
            else
                Debug.LogError("結束戰鬥找不到玩家!!!");

            // Clears the flag set in OnEnable and restores the camera recorded there.
            GameGlobal.IsInBattle = false;
            WriteCameraInfo();
        }
    }

    public class BattleEventArgs : EventArgs
    {

        public string BattleId
        {
            get;
            set;
        }
    }
}
