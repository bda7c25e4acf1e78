using Fenratro.Data;
using Fenratro.UI;
using UnityEngine;

namespace Fenratro.FSM.Main
{
    /// <summary>
    /// The title, then the main menu: a new game goes through registration to the first map, a
    /// load through the save list; options and quit are answered here.
    /// </summary>
    public class MainMenu : MainState
    {
        private bool titleShown;

        private UIMain main;

        protected override void OnEnable()
        {
            UI.HideAll();
            if (titleShown || GameConfig.IsSkipOpening)
            {
                OpenMain();
                return;
            }

            titleShown = true;
            var title = UI.Open<UITitle>();
            title.OnFinish = () =>
            {
                title.Hide();
                OpenMain();
            };
        }

        private void OpenMain()
        {
            main = UI.Open<UIMain>();
            main.NewGamePressed = OnNewGame;
            main.LoadGamePressed = OnLoadGame;
            main.OptionPressed = OnOption;
            main.OuitGamePressed = Application.Quit;
        }

        private void OnNewGame()
        {
            main.Hide();
            var registration = UI.Open<UIRegistration>();
            registration.OnEnterMain = OpenMain;
            registration.OnEnterGame = EnterGame;
        }

        /// <summary>
        /// A new game starts on the default map at the map's own starting place.
        /// </summary>
        private void EnterGame()
        {
            Map map = Data.Get<Map>(GameConfig.DefaultMapId);
            SendEvent("LOADING", new LoadingEventArgs
            {
                MapId = GameConfig.DefaultMapId,
                PlayerPosition = map.DefaultPosition,
                PlayerForward = Quaternion.Euler(map.DefaultRotation) * Vector3.forward,
            });
        }

        private void OnLoadGame()
        {
            main.Hide();
            var saveLoad = UI.Open<UISaveLoad>();
            saveLoad.SetSaveLoad(false);
            // the same form opens in game too, where closing it leaves the main menu closed
            saveLoad.OnEnterMain = () => { if (enabled) OpenMain(); };
        }

        private void OnOption()
        {
            main.Hide();
            var option = UI.Open<UIOption>();
            option.OnUIHide = OpenMain;
        }
    }
}
