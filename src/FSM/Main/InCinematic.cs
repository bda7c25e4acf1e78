/*
 * Runs the cinematic state. OnEnable switches the map music, stops the player, records the camera
 * and fades out before Execute. When no event args arrive, Execute resumes a paused cinematic.
 * Otherwise it ends any unfinished cinematic and builds a new CinematicComponent from a path made
 * of the language and the cinematic id. It can preload effects before running it, and
 * ExitCinematic, passed to the scheduler, sends CINEMATIC_END. OnDisable pauses an unfinished
 * cinematic for a later resume, drops a finished one, and resets the camera, time scale and the
 * fast-movie and cinematic flags.
 */
using Artemis;
using Fenratro.Actor;
using Fenratro.Animation;
using Fenratro.Components;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.Flow;
using Fenratro.Flow.ScheduleGraph;
using Fenratro.Global;
using Fenratro.UI;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Fenratro.FSM.Main
{
    public class InCinematic : MainState
    {

        /// <summary>
        /// Kept across disables so an interrupted cinematic can be resumed; set to null once it is
        /// complete.
        /// </summary>
        SchedulerComponent cinematic;

        /// <summary>
        /// Opened on the first entry only; later entries show it and OnDisable hides it.
        /// </summary>
        UIFastMovie uiFastMovie;



        /// <summary>
        /// Finds every PlayAnimationAction in the graph and looks up the event track of each of its
        /// clips. It instantiates, at the origin, each effect prefab the track names, resets every
        /// RunnableAction, awaits 1f, then destroys the instances. For example, two actions whose
        /// tracks hold three effect nodes in total create three objects that are destroyed
        /// together.
        /// </summary>
        async Task PreloadEffect(SchedulerComponent graph)
        {
            List<PlayAnimationAction> list = graph.graph.List.Where(x => x.Node is PlayAnimationAction).Select(x => x.Node as PlayAnimationAction).ToList();

            List<GameObject> effectObjet = new List<GameObject>();
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                // Actions without clip info, null clip entries and clips without an event track
                // are skipped.
                if (item.animationClipInfos == null) continue;

                for (int j = 0; j < item.animationClipInfos.Count; j++)
                {
                    if (item.animationClipInfos[j] == null) continue;
                    string animationName = item.animationClipInfos[j].ClipName;
                    var eventTrack = ActorController.GetEventTrackByName(animationName);
                    if (eventTrack == null) continue;

                    var nodes = eventTrack.EventList.Where(x => x is EffectEventNode).Select(x => x as EffectEventNode);
                    foreach (var node in nodes)
                    {
                        if (node.prefabName.IsNullOrEmpty()) continue;

                        var effectPath = string.Format(GameConfig.EffectPrefabPathFormat, node.prefabName);
                        var effectPrefab = Resource.Load<GameObject>(effectPath);

                        // A prefab that fails to load is logged and skipped; the remaining effects
                        // still load.
                        if (effectPrefab == null)
                        {
                            Debug.LogError("動作特效檔無法讀取 : " + effectPath);
                            continue;
                        }

                        var effect = effectPrefab.Instantiate();
                        effect.transform.position = Vector3.zero;

                        effectObjet.Add(effect);
                    }
                }
            }
            List<RunnableAction> eventList = graph.graph.List.Where(x => x.Node is RunnableAction).Select(x => x.Node as RunnableAction).ToList();
            for (int i = 0; i < eventList.Count; i++)
            {
                eventList[i].Reset();
            }



            await 1f;

            effectObjet.ForEach(x => x.Destroy());
        }
        protected override void OnEnable()
        {


            string mapId = GameData.MapId;
            Map map = Game.Data.Get<Map>(mapId);

            Game.MusicPlayer.ChangeMusic(map.Music, 2);

            PlayerStopCustom();
            HideNurturance();
            GameCamera gameCam = Game.MainCamera;
            Debug.Log("進演出紀錄 -----------------: " + gameCam.Mode.ToString());
            RecordCameraInfo();
            CloseAllChangeCameraValue();
            // Execute runs only after the fade-out finishes, so setup happens behind a black
            // screen.
            BlackScreenFadeOut(Execute);

            GameGlobal.IsInCinematic = true;
        }

        /// <summary>
        /// Declared async void so it can await PreloadEffect; callers do not wait for it to finish.
        /// </summary>
        async void Execute()
        {
            NpcPause(false);
            HideEventCube();
            HideResidentUI();


            if (Game.MainCamera != null)
                Game.MainCamera.Mode = GameCamera.CameraMode.Custom;

            CinematicEventArgs args = fsm.eventArgs as CinematicEventArgs;
            if (uiFastMovie == null)
            {
                uiFastMovie = Game.UI.Open<UIFastMovie>();
            }
            else
            {
                uiFastMovie.Show();
            }
            // No args means a return to a paused cinematic; if none exists or it has already
            // finished, the state exits.
            if (args == null)
            {
                if (cinematic == null ||
                    cinematic.IsComplete())
                {
                    Logger.Log("進入演出時出問題, 沒有演出資料", Logger.LogLevel.ERROR, "white");
                    ExitCinematic();
                    return;
                }
                cinematic.Resume();
            }
            else
            {
                if (string.IsNullOrEmpty(args.CinematicId))
                {
                    Logger.Log("進入演出時出問題, 沒有演出編號", Logger.LogLevel.ERROR, "white");
                    ExitCinematic();
                    return;
                }
                // A still-running cinematic is ended before the new one replaces it.
                if(cinematic != null && !cinematic.IsComplete())
                {
                    cinematic.End();
                }
                var path = string.Format(GameConfig.CinematicPath, GameConfig.Language, args.CinematicId);
                Logger.Log("進入演出編號 : " + args.CinematicId, Logger.LogLevel.MESSAGE, "white");
                cinematic = new CinematicComponent(Game.Updater.Frame);
                cinematic.SetScheduler(path, ExitCinematic);

                // With preloading on, the cinematic starts only after the preload objects are
                // destroyed.
                if (GameConfig.IsPreloadEffect)
                    await PreloadEffect(cinematic);

                cinematic.Execute();
            }

        }

        /// <summary>
        /// Public, and also passed to SetScheduler, so a cinematic can leave this state when it
        /// completes.
        /// </summary>
        public void ExitCinematic()
        {
            SendEvent("CINEMATIC_END");
        }

        protected override void OnDisable()
        {
            // When no cinematic was ever created, only the pause step is skipped; the camera
            // write and resetting the time scale and flags still run.
            if (cinematic != null)
            {
                // Dropping a finished cinematic makes the next entry without args exit instead of
                // resuming it.
                if (cinematic.IsComplete())
                    cinematic = null;
                else
                    cinematic.Pause();
            }

            WriteCameraInfo();
            OpenAllChangeCameraValue();
            if (uiFastMovie != null)
                uiFastMovie.Hide();
            // Normal speed is restored together with clearing IsFastMovie.
            Time.timeScale = 1;
            GameGlobal.IsFastMovie = false;
            GameGlobal.IsInCinematic = false;
        }

    }

    /// <summary>
    /// Carries the id that Execute formats into the cinematic file path.
    /// </summary>
    public class CinematicEventArgs : EventArgs
    {
        public string CinematicId
        {
            get;
            set;
        }
    }
}
