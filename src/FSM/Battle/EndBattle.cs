/*
 * Closes a battle. OnEnable raises the EndBattle event and, unless an event takes over, reads
 * EndBattleEventArgs when given and shows the result. A win or loss goes through the UI result
 * screen, and its callback, like the no-result case, runs OnBattleFinish. That removes battle
 * input and UI, picks the follow-up movie by result, runs OnBattleEnd on each player unit, and
 * routes to the main menu, the battle-end event or a cinematic, then deletes the battle save file.
 */
using Fenratro.Data;
using Fenratro.FSM.Main;
using Fenratro.UI;
using BehaviourMachine;
using Fenratro.Utility;
using Fenratro.Flow;
using System;
using UnityEngine;
using Fenratro.Battle;

namespace Fenratro.FSM.Battle
{
    public class EndBattleEventArgs : EventArgs
    {
        /// <summary>
        /// Movie run afterwards only when the battle ends with no result; wins and losses use the
        /// battle area's own movies.
        /// </summary>
        public string MovieId;
        public bool ReturnMainMenu = false;
    }

    public class EndBattle : BattleState
    {
        private string movie_id = string.Empty;
        private bool returnMainMenu = false;

        protected override void OnEnable()
        {
            base.OnEnable();
            fsm.Time = BattleEventToggleTime.EndBattle;
            fsm.OnBattleEvent(BattleEventToggleTime.EndBattle);

            if (fsm.OnEvent)
                return;
            var eventArgs = fsm.eventArgs as EndBattleEventArgs;
            if (eventArgs != null)
            {
                movie_id = eventArgs.MovieId;
                returnMainMenu = eventArgs.ReturnMainMenu;

                // 可能遇到企劃直接跳出 而遇到未勝未負之情形
                // 所以為了讓結果不無故奪走物品(x)或是獲得物品（o）
                // 將勝負狀態先跑一次初始化
                fsm.WinLose.Type = WinLoseType.None;
            }
            ShowWinLose();
        }


        protected void ShowWinLose() => ShowWinLose(fsm.WinLose.Type);
        void ShowWinLose(WinLoseType type)
        {
            switch (type)
            {
                case WinLoseType.None:
                    Debug.Log("尚無勝負，或是企劃直接結束戰鬥");
                    OnBattleFinish();
                    break;
                case WinLoseType.Win:
                    Debug.Log("戰鬥" + type);
                    fsm.UI.SetWinLose(type, OnBattleFinish, fsm.BattleManager.BattleArea.DropProps);
                    // AddDropProps is called right after the result screen is set, without waiting
                    // for its callback.
                    fsm.BattleManager.BattleArea.AddDropProps();
                    break;
                case WinLoseType.Lose:
                    Debug.Log("戰鬥" + type);
                    fsm.UI.SetWinLose(type, OnBattleFinish, null);
                    break;
            }
        }

        void OnBattleFinish()
        {
            var blackScreen = Game.UI.Open<UIBlackScreen>();
            if (blackScreen != null)
                blackScreen.DoFade(false, 0, null);
            fsm.BattleManager.InBattle = false;
            Game.UI.Close<UIBattle>();
            // Unhooks the fsm's mouse handlers from the touch controller, so the grid gets no more
            // pointer input.
            Game.UI.TouchController.OnMouseMove -= fsm.OnMouseMove;
            Game.UI.TouchController.OnMouseDown -= fsm.OnMouseDown;

            // 校正movieId
            string movieId = null;
            switch (fsm.WinLose.Type)
            {
                case WinLoseType.None:
                    movieId = movie_id;
                    break;
                case WinLoseType.Win:
                    movieId = fsm.BattleManager.BattleArea.AfterWinMovie;
                    break;
                case WinLoseType.Lose:
                    movieId = fsm.BattleManager.BattleArea.AfterLoseMovie;
                    break;
            }

            // 執行單位的結束動作
            var unit = fsm[Faction.Player];
            foreach (var item in unit)
            {
                item.OnBattleEnd();
            }

            // 跳回主畫面
            if (returnMainMenu)
                Game.FSM.SendEvent("UI_RETURNMENU");
            // 沒有電影播放
            else if (movieId.IsNullOrEmpty())
                // 結束戰鬥
                Game.FSM.SendEvent("BATTLE_END");
            // 有電影劇本播放
            else
                new RunCinematicAction() { cinematicId = movieId }.GetValue();

            // The battle save file is deleted on every path, after the follow-up has been
            // triggered.
            Game.DeleteSaveFile(GameConfig.BattleSaveFile);
        }
    }
}
