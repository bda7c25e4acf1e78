/*
 * Runs the free-roaming state. OnEnable switches to the map's music, restores the resident UI,
 * NPCs and event cubes, resumes the player and culling, aims the audio listener at the player
 * model and fades in. OnDisable pauses the player and culling again. CheckNurturance chooses
 * between the nurturance screen and normal play. On a matching map during the Free stage it hides
 * the player, shows the nurturance UI, may auto-save and sends UINURTURANCE; on any other map it
 * hides that UI and shows the player.
 */
using Artemis;
using Artemis.Interface;
using Artemis.System;
using Fenratro.Actor;
using Fenratro.Data;
using Fenratro.Features;
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Fenratro.Global;
using Fenratro.Utility;
using Fenratro.FSM.Battle;
using System.Collections.Generic;
using Fenratro.Components;
using Fenratro.Manager;
using Fenratro.UI;

namespace Fenratro.FSM.Main
{
    /// <summary>
    /// 遊戲狀態
    /// </summary>
    public class InGame : MainState
    {


        protected override void OnEnable()
        {
            string mapId = GameData.MapId;
            Map map = Game.Data.Get<Map>(mapId);

            Game.MusicPlayer.ChangeMusic(map.Music, 1);

            OpenResidentUI();
            SortOutNpcAndEventCube();
            PlayerResume();
            CullingResume();
            CheckNurturance(mapId);

            // 喇叭的移動
            if (Game.GameListener != null)
            {
                var entity = Game.EntityManager.GetPlayerEntity();
                if(entity != null)
                {
                    GameObject obj = entity.GetComponent<ObjectComponent>().Model;

                    // The listener follows the player model's transform.
                    Game.GameListener.target = obj.transform;
                }
            }
            BlackScreenFadeIn();
        }


        void CheckNurturance(string mapid)
        {
            // 假設當地圖ID裡有紀錄說是可以培養的話
            if (mapid.Contains("S0202") && GameData.Round.CurrentStage == TimeStage.Free)
            {
                // The player model stays hidden while the nurturance screen is up.
                var player = Game.EntityManager.GetPlayerEntity().GetBaseComponent<ObjectComponent>().Model;
                if (player != null)
                    player.SetActive(false);
                if (uiNurturance == null)
                {
                    uiNurturance = Game.UI.Open<UINurturance>();



                }
                else
                {
                    uiNurturance.Show();
                }
                // Returning from the state named UIOpen passes false to ResetNurturanceOrder; any
                // other previous state passes true.
                if (fsm.lastEnabledState.stateName == "UIOpen")
                {
                    uiNurturance.ResetNurturanceOrder(false);
                }
                else
                {
                    uiNurturance.ResetNurturanceOrder(true);
                }

                uiNurturance.ResetCameraMode();

                // Auto-saves only in time slot 1 of a round, not on a return from UIOpen, and only
                // if total time has passed the last auto-save.
                if (Game.GameData.Round.CurrentTime == 1)
                {
                    if (fsm.lastEnabledState.stateName != "UIOpen")
                    {
                        if (Game.GameData.Round.TotalTime > Game.GameData.AutoSaveTotalTime)
                            AutoSave();
                    }
                }

                Game.FSM.SendEvent("UINURTURANCE");
            }
            else
            {
                if (uiNurturance != null)
                    uiNurturance.Hide();

                var entity = Game.EntityManager.GetPlayerEntity();
                if (entity != null)
                {
                    GameObject obj = entity.GetBaseComponent<ObjectComponent>()?.Model;
                    if (obj != null)
                        obj.SetActive(true);
                }
            }
        }
        
        /// <summary>
        /// Reads the auto-save headers. The first slot without data is used outright; otherwise the
        /// slot after the newest save is chosen. For example, if slot 4 holds the latest time,
        /// saveOrder becomes 5 and the file name gets the index 05 and the autosave suffix.
        /// </summary>
        void AutoSave()
        {
            // 讀取所有存檔資訊
            List<PathOfWuxiaSaveHeader> saveData = Game.Platform.ListSaveHeaderFile(GameSaveType.Auto);
            string key = "PathOfWuxia_{0:00}.{1}";

            int saveOrder = -1;

            // A start value of 100 ticks, so any later save time compares greater.
            DateTime currentTime = new DateTime(100);
            for (int i = 0; i < saveData.Count; i++)
            {
                var info = saveData[i];
                // 如果有空的檔案則從該檔案開始
                if (!info.HasData)
                {
                    saveOrder = i;
                    break;
                }
                if (DateTime.Compare(info.SaveTime, currentTime) > 0)
                {
                    // The slot after 19 wraps to 0.
                    saveOrder = i + 1 > 19 ? 0 : i + 1;
                    currentTime = info.SaveTime;
                }
            }
            string savePath = string.Format(key, saveOrder, "autosave");
            // Storing the total here blocks another auto-save until TotalTime grows again.
            Game.GameData.AutoSaveTotalTime = Game.GameData.Round.TotalTime;
            Game.SaveAsync(savePath);
        }

        protected override void OnDisable()
        {
            PlayerPause();
            CullingPause();
        }


        /// <summary>
        /// Draws the culler's gizmos; ?. skips this when no culler exists.
        /// </summary>
        private void OnDrawGizmos()
        {
            Game.Culler?.Draw();
        }






    }
}
