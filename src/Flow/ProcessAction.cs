/*
 * Starts an ending by sending an ENDGAME event to the game's main state machine. The event carries
 * the ending ids and music ids split from comma-separated fields, plus the cinematic id to play
 * next. Nothing is sent, and the method returns false, outside play mode or when no ending id is
 * given.
 */
using Fenratro.Data;
using Fenratro.FSM;
using Fenratro.FSM.Main;
using UnityEngine;
using System;
using System.Collections.Generic;
using Fenratro.Utility;

namespace Fenratro.Flow
{
    /// <summary>
    /// 結局流程
    /// </summary>
    [Description("動作/進入結局")]
    [System.Serializable]
    [MenuOrder(2020)]
    public class ProcessAction : GameAction
    {
        /// <summary>
        /// 進入結局剪輯
        /// </summary>
        [InputField("結局編號 (逗號分開)", required = true)]
        public string endgameid;

        /// <summary>
        /// 進入結局音樂
        /// </summary>
        [InputField("結局音樂 (逗號分開)", required = true)]
        public string music;

        /// <summary>
        /// 接續的 cinematic
        /// </summary>
        [InputField("接續的MOVIE編號(沒有編號會返回開頭)", required = true)]
        public string cinematicId;

        public override bool GetValue()
        {
            if (!Application.isPlaying || endgameid.IsNullOrEmpty()) return false;
            
           
            // Entries are not trimmed, so "E1, E2" yields "E1" and " E2".
            string[] endingIds = endgameid.Split(',');
            var endGameEventArgs = new EndGameEventArgs();
            endGameEventArgs.Endings.AddRange(endingIds);

            // Music is optional here: null adds no music ids, while an empty string adds one empty
            // entry.
            if(music != null)
            {
                string[] musicIds = music.Split(',');
                endGameEventArgs.Musics.AddRange(musicIds);
            }
            
            // cinematicId is passed on as it is, even when empty.
            endGameEventArgs.CinematicId = cinematicId;
            Game.FSM.SendEvent("ENDGAME", endGameEventArgs);

            return true;
        }

        public override string ToString()
        {
            return $"結局編號 : {endgameid} , 演出編號 : {cinematicId}";
        }

    }
}
