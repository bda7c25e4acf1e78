using System.Collections.Generic;
using Fenratro.Creator;
using Fenratro.Data;
using Fenratro.Manager;
using Fenratro.UI;
using Ninject;

namespace Fenratro.FSM.Main
{
    /// <summary>
    /// Loads the map that the LOADING event names: the loading screen opens, the map becomes the
    /// current one (the round takes the stage that the event names, then moves on to the next
    /// time when the event asks so; a new round begins in its opening stage), its world is made
    /// (the player where the event puts it, the townsfolk and event cubes), then the loading items
    /// of LoadItem.cs run in turn. A battle that sent LOADING goes back to its state (BATTLE), a
    /// return to the title goes to the menu (MAINMENU), anything else ends on the map (FINISHED).
    /// </summary>
    public class Loading : MainState
    {
        protected override async void OnEnable()
        {
            var args = fsm.eventArgs as LoadingEventArgs ?? new LoadingEventArgs { MapId = GameData.MapId };
            string from = fsm.lastEnabledState?.stateName;
            UI.HideAll();
            if (args.IsReturnMain)
            {
                SendEvent("MAINMENU");
                return;
            }

            Game.Input.IsLoading = true;
            var loading = UI.Open<UILoading>();

            GameData.SetMap(args.MapId);
            if (args.TimeStage != TimeStage.None) GameData.Round.CurrentStage = args.TimeStage;
            if (args.IsNextTime) GameData.Round.NextTime();
            GameData.PlayerPostioion = args.PlayerPosition;
            GameData.PlayerForward = args.PlayerForward;
            Map map = Data.Get<Map>(args.MapId);

            var creator = Game.Kernel.Get<GameWorldCreator>();
            creator.CreateWorld(args.MapId, args.PlayerPosition, args.PlayerForward);
            while (!creator.IsDone)
            {
                loading.SetProgress(creator.Progress / 2);
                await 0;
            }

            var items = new List<LoadingItem>
            {
                new LoadingEnvironment(1, map?.Scenes),
                new LoadingMainCamera(1) { isWriteCamera = true },
                new LoadingAudioListener(1),
                new LoadingUI(1),
                new LoadingWaitForCreator(1),
            };
            float total = 0, done = 0;
            items.ForEach(item => total += item.Weights);
            foreach (var item in items)
            {
                item.StartLoading();
                done += item.Weights;
                loading.SetProgress(0.5f + done / total / 2);
                await 0;
            }

            UI.Hide<UILoading>();
            Game.Input.IsLoading = false;
            SendEvent(from == "InBattle" ? "BATTLE" : "FINISHED");
        }
    }
}
