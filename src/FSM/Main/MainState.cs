using System;
using BehaviourMachine;
using Fenratro.Creator;
using Fenratro.Data;
using Fenratro.Features;
using Fenratro.FSM.Player;
using Ninject;
using Fenratro.Resource;
using Fenratro.UI;

namespace Fenratro.FSM.Main
{
    /// <summary>
    /// Base of the main state machine's states, with the services they use and the steps they
    /// share: the black screen, the resident forms, and pausing or resuming the map.
    /// </summary>
    public abstract class MainState : StateBehaviour
    {
        protected MainStateMachine fsm => Game.FSM;
        protected GameData GameData => Game.GameData;
        protected UIManager UI => Game.UI;
        protected IDataProvider Data => Game.Data;
        protected IResourceProvider Resource => Game.Resource;
        protected IEntityManager EntityManager => Game.EntityManager;

        protected UINurturance uiNurturance;

        protected void SendEvent(string eventName, EventArgs args = null)
        {
            fsm.SendEvent(eventName, args);
        }

        /// <summary>
        /// The screen goes black, then onComplete runs.
        /// </summary>
        protected void BlackScreenFadeOut(Action onComplete = null)
        {
            UI.Open<UIBlackScreen>().DoFade(false, GameConfig.BlackScreenFadeTime, onComplete);
        }

        /// <summary>
        /// The black screen fades away, then onComplete runs.
        /// </summary>
        protected void BlackScreenFadeIn(Action onComplete = null)
        {
            UI.Open<UIBlackScreen>().DoFade(true, GameConfig.BlackScreenFadeTime, onComplete);
        }

        protected void OpenResidentUI()
        {
            UI.OpenResidentUI();
            UI.OpenTeamMemeberUI();
        }

        protected void HideResidentUI() => UI.HideResidentUI();

        protected void HideNurturance() => UI.Hide<UINurturance>();

        protected void RecordCameraInfo() => GameData.RecordCameraInfo();

        protected void WriteCameraInfo() => GameData.WriteCameraInfo();
    
        private static GameWorldCreator WorldCreator => Game.Kernel.Get<GameWorldCreator>();

        private PlayerStateMachine PlayerFsm => EntityManager.GetPlayerEntity()?.GetComponent<PlayerStateMachine>();

        /// <summary>
        /// The player takes the keys again.
        /// </summary>
        protected void PlayerResume()
        {
            var player = PlayerFsm;
            if (player != null)
                player.IsPause = false;
        }

        /// <summary>
        /// The player lets the keys go (pausing also stops its custom action), and where it stands
        /// goes into the game data, as a save keeps it.
        /// </summary>
        protected void PlayerPause()
        {
            WorldCreator.RecordPlayer();
            var player = PlayerFsm;
            if (player != null)
                player.IsPause = true;
        }

        protected void PlayerStopCustom() => PlayerPause();

        protected void CullingResume() => Game.Culler.Resume();

        protected void CullingPause() => Game.Culler.Pause();

        /// <summary>
        /// Stops the townsfolk's schedules and shows or hides them.
        /// </summary>
        protected void NpcPause(bool isShow)
        {
            foreach (var npc in EntityManager.GetEntities(EntityType.NPC))
            {
                npc.GetComponent<NpcSchedulerComponent>()?.Pause();
                npc.GetBaseComponent<ObjectComponent>()?.Model?.SetActive(isShow);
            }
        }

        /// <summary>
        /// Shows the townsfolk and event cubes whose conditions hold now and lets the townsfolk's
        /// schedules go on.
        /// </summary>
        protected void SortOutNpcAndEventCube()
        {
            WorldCreator.SortOutNpcAndEventCube();
            foreach (var npc in EntityManager.GetEntities(EntityType.NPC))
                npc.GetComponent<NpcSchedulerComponent>()?.Resume();
        }

        protected void HideEventCube() => WorldCreator.HideEventCube();

        /// <summary>
        /// The game camera stops applying its own values, so a cinematic moves it freely.
        /// </summary>
        protected void CloseAllChangeCameraValue()
        {
            if (Game.MainCamera != null)
                Game.MainCamera.enabled = false;
        }

        protected void OpenAllChangeCameraValue()
        {
            if (Game.MainCamera != null)
                Game.MainCamera.enabled = true;
        }
    }
}
