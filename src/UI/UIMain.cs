/*
 * Main menu form. Show builds its controller on first use, pushes the form onto the input stack,
 * shows Continue only when saved progress exists, and restores the last selected button; Hide pops
 * the input again. Button handlers either hand work to the controller or raise the public actions.
 * The New Game, Load Game and Option handlers first remember the current selection, so a later
 * Show returns to it. Quitting goes through a confirm window and raises OuitGamePressed only on a
 * positive answer.
 */
using Fenratro.Controller;
using System;
using UnityEngine;

namespace Fenratro.UI
{
    public class UIMain : UIForm
    {
        #region[暫時UI按鈕設定]
        public GameObject btnContinue;
        public GameObject btnNewGame;
        public GameObject btnLoadGame;
        public GameObject btnSystem;
        public GameObject btnQuitGame;
        public GameObject btnAchievement;
        public GameObject btnMod;
        #endregion
        public Action NewGamePressed;
        public Action LoadGamePressed;
        public Action OptionPressed;
        public Action OuitGamePressed;
        public Action MemberListPressed;
        public Action ModPressed;
        public Animator Animator;
        public InputSelectable Input;
        public UIDynamic uiDynamic;
        public GameObject Mask;

        /// <summary>
        /// 預備發行版本
        /// </summary>
        public WGText Version;

        /// <summary>
        /// String table key whose text is a format template; Show fills its {0} with the version
        /// literal.
        /// </summary>
        private const string version_text = "SecondaryInterface2413";

        private CtrlMain controller;

        /// <summary>
        /// Selection saved before leaving for another screen; it stays null until one of those
        /// buttons is pressed.
        /// </summary>
        private InputNavigation currentNavi;

        [SerializeField]
        private WGKeyTip keyTip;

        public override void Show()
        {
            if (controller == null)
            {
                controller = new CtrlMain(this);
            }
            SetInputSelectable(Input);
            base.Show();
            keyTip.SetString(WGKeyTip.TipType.Normal);
            bool hasProgress = controller.CheckContinue();
            btnContinue.gameObject.SetActive(hasProgress);
            btnAchievement.SetActive(false);
            btnMod.SetActive(false);

            //顯示版本號
            string text = Game.Data.Get<Data.StringTable>(version_text).Text;
            Version.Text = string.Format(text, "1.036041042");
            Game.Input.Push(this);
            uiDynamic.SetTrigger("Main_Opening");
            // Without progress, the Continue entry is taken out of the navigation so selection
            // starts on the next button.
            if (!hasProgress && Input.InputNavigations[0].gameObject == btnContinue)
            {
                Input.InputNavigations.RemoveAt(0);
                Input.CurrentSelected = Input.InputNavigations[0];

            }
            // Restores the saved selection, falling back to the first navigation entry.
            Input.CurrentSelected = (currentNavi == null?  Input.InputNavigations[0]:currentNavi);
        }

        /// <summary>
        /// 關閉介面時呼叫
        /// </summary>
        public override void Hide()
        {
            // Pops before base.Hide, mirroring the push in Show, so input stops reaching this
            // form.
            Game.Input.Pop(this);
            base.Hide();
        }

        public void OnBtnContinuePressed()
        {
            controller.LoadContinue();
        }

        public void OnBtnNewGamePressed()
        {
            currentNavi = Input.CurrentSelected;
            NewGamePressed?.Invoke();
        }

        public void OnBtnLoadGamePressed()
        {
            currentNavi = Input.CurrentSelected;
            LoadGamePressed?.Invoke();
        }

        public void OnBtnOptionPressed()
        {
            currentNavi = Input.CurrentSelected;
            OptionPressed?.Invoke();
        }

        public void OnBtnOuitGamePressed()
        {
            controller.OpenQuitGameConfirmWindow();
        }

        public void OpenConfirmWindow(string message)
        {
            // Routes the player's answer to ExitConfirmWindow_OnResult.
            UI.OpenMessageWindow(message, ExitConfirmWindow_OnResult, false);
        }

        public void OnBtnModPressed()
        {
            ModPressed?.Invoke();
        }

        public void OnMemberListPressed()
        {
            MemberListPressed?.Invoke();
        }

        private void ExitConfirmWindow_OnResult(bool result)
        {
            // Only a confirmed result raises the quit action; a refusal does nothing here.
            if (result)
            {
                OuitGamePressed?.Invoke();
            }
        }

        public override void OnKeyDown(Key key)
        {
            keyTip.SetString(WGKeyTip.TipType.Normal);
			// Keys are dropped while the mask is active in the hierarchy, but the key tip is still
			// reset first.
			if (Mask.activeInHierarchy) return;
			base.OnKeyDown(key);
        }

		public override void OnKeyHeld(Key key)
		{
			base.OnKeyHeld(key);
		}
	}
}
