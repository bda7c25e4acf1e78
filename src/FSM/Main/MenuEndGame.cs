/*
 * Returns to the title screen: it hides all UI, reboots the game, sets the map to Main, and then
 * sends FINISHED with loading args marked IsReturnMain.
 */
using Artemis;
using Artemis.Interface;
using Fenratro.Actor;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.UI;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.FSM.Main
{
    /// <summary>
    /// 回到標題畫面
    /// </summary>
    public class MenuEndGame : MainState
    {
        protected override void OnEnable()
        {
            UI.HideAll();
            OnFinish();
        }

        void OnFinish()
        {
            LoadingEventArgs arg = new LoadingEventArgs
            {
                IsReturnMain = true

            };
            Game.ReBoot();
            GameData.SetMap("Main");

            SendEvent("FINISHED", arg);
        }


    }
}
