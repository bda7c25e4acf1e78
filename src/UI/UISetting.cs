/*
 * Runs the in-game settings menu. On opening it hides the battle HUD or resident UI, pushes itself
 * on the input stack, sends the FSM "UI" event and plays an animated open with camera blur. It
 * closes either at once through `Hide` or through the animated `WaitHideAni`, which cancel, menu
 * or right-click inputs request by setting `bPlayHideAnimaiton`. Both paths reopen the UI that
 * fits the current FSM state, and only the animated path ends with a blur callback that sends
 * "UI_END". Button presses go through `OnSettingBtnPressed` to save/load, options, or
 * `CtrlSetting` confirm windows, whose results are handled here. `btnIsdown` and the enabled state
 * of `UIAnimator` together decide when close input is accepted.
 */
using DG.Tweening;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.FSM.Battle;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UISetting : UIForm
    {
        /// <summary>
        /// Doubles as a busy flag: while it is active and enabled, `Show` returns early and cancel
        /// or right-click close is ignored.
        /// </summary>
        [SerializeField] private Animator UIAnimator;

        /// <summary>
        /// `EnableBtn` and `DisableBtn` pair `BtnAnimators` with `Btns` by shared GameObject, while
        /// `ChangeIconAndText` indexes `BtnImage`, `BtnImage_On` and `BtnText` in parallel by
        /// button index.
        /// </summary>
        [SerializeField] private List<Animator> BtnAnimators;
        [SerializeField] private List<WGBtn> Btns;
        [SerializeField] private List<Image> BtnImage;
        [SerializeField] private List<Image> BtnImage_On;
        [SerializeField] private List<WGText> BtnText;

        public InputSelectable Selectable;
        public UIDynamic uiDynamic;

        [SerializeField] private GameObject Block;
        [SerializeField] private TouchController TouchArea;
        
        CtrlSetting controller;

        /// <summary>
        /// Passed as the callback of the final unblur in `WaitHideAni`; `Show` keeps `UI_end`
        /// subscribed to it exactly once.
        /// </summary>
        Action blurFinished;

        /// <summary>
        /// Makes `Hide` hand off to the animated `WaitHideAni`; it is set by cancel/menu keys and
        /// right click, and cleared when that animation ends.
        /// </summary>
        bool bPlayHideAnimaiton = false;
        /// <summary>
        /// Set only when return-to-menu is confirmed, so that the immediate `Hide` path unblurs the
        /// camera.
        /// </summary>
        bool bReturnMenu = false;
        float btnPressAniTime = .3f;
        float uiAniTime = .3f;

        /// <summary>
        /// True from a button press until the next `Show` or a declined confirm; while true, cancel
        /// and right click cannot close the menu.
        /// </summary>
        bool btnIsdown = false;
        /// <summary>
        /// Set through `ChangeIconAndText`; it switches button 1 between opening `UISaveLoad` and
        /// asking for a restart.
        /// </summary>
        bool bIsInBattle = false;

        protected override void Awake()
        {
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();
        }
        /// <summary>
        /// Clears `btnIsdown` and ignores the call while the open/close animation runs. The
        /// controller is created lazily on the first show and reused afterwards.
        /// </summary>
        public override void Show()
        {
            btnIsdown = false;
            if (UIAnimator.isActiveAndEnabled)
                return;

            if (controller == null)
            {
                controller = new CtrlSetting(this);
            }

            // The battle HUD is hidden only in the InBattle state; both close paths reopen it in
            // that state.
            if (Game.FSM.enabledState.stateName == "InBattle") UI.Hide<UIBattle>();
            UI.HideResidentUI();
            Input?.Push(this);
            base.Show();

            // The handler is removed before being added, so each close sends UI_END once.
            blurFinished -= UI_end;
            blurFinished += UI_end;

            Game.FSM.SendEvent("UI");

            WaitShowAni();
        }

        /// <summary>
        /// Order matters here: block input, run the animator, turn off navigation, fire the opening
        /// trigger and let the controller set up the buttons; then, after the delays and blur,
        /// enable the buttons and turn the animator off, which reopens close input.
        /// </summary>
        async void WaitShowAni()
        {
            BlockActive(true);

            UIAnimator.enabled = true;

            SetInputSelectable(Selectable);
            Selectable.SetAllChildToInputNavigations(false);

            uiDynamic.SetTrigger("Setting_Opening");

            controller.OnShow(BtnAnimators);
            await .1f;

            Game.MainCamera.Blur(false, .2f, null, 1.5f);
            await uiAniTime;

            for (int i = 0; i < BtnAnimators.Count; i++)
            {
                EnableBtn(BtnAnimators[i]);
            }

            UIAnimator.enabled = false;

            BlockActive(false);
        }

        /// <summary>
        /// With `bPlayHideAnimaiton` set, this defers to `WaitHideAni` and returns. Otherwise it
        /// closes at once: it pops input, restores the UI for the FSM state and disables every
        /// button animator.
        /// </summary>
        public override void Hide()
        {
            Selectable.CurrentSelected = null;
            if (bPlayHideAnimaiton)
            {
                WaitHideAni();
                return;
            }

            Input?.Pop(this);

            if (Game.FSM.enabledState != null)
            {
                if (Game.FSM.enabledState.stateName == "InNurturance" && Game.FSM.enabledState.stateName != "InGame")
                    UI.OpenResidentUI();
                if (Game.FSM.enabledState.stateName == "InBattle")
                    UI.Open<UIBattle>();
            }
            base.Hide();
            UIAnimator.enabled = true;
            for (int i = 0; i < BtnAnimators.Count; i++)
            {
                BtnAnimators[i].enabled = false;
            }

            // Invoked and then cleared, so a hide callback runs only for the first close after it
            // is assigned.
            OnUIHide?.Invoke();
            OnUIHide = null;

            // Only the confirmed return-to-menu path unblurs here; it passes no callback, so
            // "UI_END" is not sent on this path.
            if (bReturnMenu)
            {
                Game.MainCamera.Blur(true, .1f, null, 1.5f);
                bReturnMenu = false;
            }

            UIAnimator.enabled = false;
        }



        void UI_end()
        {
            Game.FSM.SendEvent("UI_END");
        }

        /// <summary>
        /// Closes with animation: it blocks input, stops the button animators, pops input and fires
        /// the closing trigger, waits, and then restores UI by state. InGame also reopens the team
        /// member UI. It finishes by unblurring with `blurFinished`, which sends "UI_END".
        /// </summary>
        async void WaitHideAni()
        {
            BlockActive(true);

            UIAnimator.enabled = true;

            for (int i = 0; i < BtnAnimators.Count; i++)
            {
                BtnAnimators[i].enabled = false;
            }

            Input?.Pop(this);
            uiDynamic.SetTrigger("Setting_Closing");

            await uiAniTime;

            UIAnimator.enabled = false;
            
            BlockActive(false);
            // Cleared here so that a later `Hide` call takes the immediate path unless a close
            // input sets the flag again.
            bPlayHideAnimaiton = false;

            if (Game.FSM.enabledState != null)
            {
                if (Game.FSM.enabledState.stateName == "InNurturance")
                    UI.OpenResidentUI();
                else if (Game.FSM.enabledState.stateName == "InGame")
                {
                    UI.OpenResidentUI();
                    UI.OpenTeamMemeberUI();
                } 
                else if (Game.FSM.enabledState.stateName == "InBattle") 
                    UI.Open<UIBattle>();
            }

            OnUIHide?.Invoke();
            OnUIHide = null;
            base.Hide();
            Game.MainCamera.Blur(true, .1f, blurFinished, 1.5f);
        }

        /// <summary>
        /// Routes each confirm type to its own result handler; any other type opens nothing.
        /// </summary>
        public void OpenConfirmWindow(string message, ConfirmType type)
        {
            switch (type)
            {
                case ConfirmType.Return:
                    UI.OpenMessageWindow(message, ReturnConfirmWindow_OnResult,false);
                    break;
                case ConfirmType.Exit:
                    UI.OpenMessageWindow(message, ExitConfirmWindow_OnResult,false);
                    break;
                case ConfirmType.Restart:
                    UI.OpenMessageWindow(message, RestartConfirmWindow_OnResult, false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// `bReturnMenu` is set before `Hide`. Because `btnIsdown` blocked close input,
        /// `bPlayHideAnimaiton` is false here, so `Hide` runs the immediate path that unblurs. In
        /// battle the battle machine gets ENDBATTLE with `ReturnMainMenu` set; otherwise the main
        /// FSM gets "UI_RETURNMENU".
        /// </summary>
        private void ReturnConfirmWindow_OnResult(bool result)
        {
            if (result)
            {
                bReturnMenu = true;
                Hide();
                if (Game.FSM.enabledState.stateName == "InBattle")
                {
                    EndBattleEventArgs args = new EndBattleEventArgs()
                    {
                        ReturnMainMenu= true,
                    };
                    Game.BattleStateMachine.SendEvent("ENDBATTLE", args);
                    
                }
                else
                {
                    Game.FSM.SendEvent("UI_RETURNMENU");
                }
                Game.MusicPlayer.FocusStop();
            }
            else btnIsdown = false;
        }
        private void ExitConfirmWindow_OnResult(bool result)
        {
            if (result)
            {
                // The Steam API is shut down before the process kills itself.
                Steamworks.SteamAPI.Shutdown();
                Process.GetCurrentProcess().Kill();
            }
            else btnIsdown = false;
        }
        private void RestartConfirmWindow_OnResult(bool result)
        {
            if (result)
            {
                Hide();
                Game.BattleStateMachine.SendEvent("RESTART");
            }
            else btnIsdown = false;
        }


        /// <summary>
        /// Cancel and Menu start the animated close only when no animation runs and no button
        /// action is pending; otherwise, as with other keys, they fall through to the base handler.
        /// </summary>
        public override void OnKeyDown(Key key)
        {
            switch (key)
            {
                case Key.Cancel:
                case Key.Menu:
                    if (!UIAnimator.isActiveAndEnabled&&!btnIsdown)
                    {
                        bPlayHideAnimaiton = true;

                        Hide();
                        return;
                    }
                    break;
            }
            base.OnKeyDown(key);
        }

        void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
        {
            if (btn == PointerEventData.InputButton.Right)
            {
                if (!UIAnimator.isActiveAndEnabled&&!btnIsdown)
                {
                    bPlayHideAnimaiton = true;
                    Hide();
                }
            }
        }

        public void BlockActive(bool active)
        {
            Block.SetActive(active);
        }

        /// <summary>
        /// Each animator must share its GameObject with an entry in `Btns`, since the found button
        /// is enabled without a null check.
        /// </summary>
        public void EnableBtn(Animator ani)
        {
            ani.gameObject.SetActive(true);
            ani.SetTrigger("Normal");
            var b = Btns.Find(x => x.gameObject == ani.gameObject);
            ani.enabled = true;
            b.enabled = true;
        }
        public void HideBtn(Animator ani)
        {
            ani.SetTrigger("Normal");
            ani.gameObject.SetActive(false);
        }
        /// <summary>
        /// Keeps the button visible in its Disabled state, then stops both its animator and its
        /// button component.
        /// </summary>
        public void DisableBtn(Animator ani)
        {
            ani.gameObject.SetActive(true);
            ani.SetTrigger("Disabled");
            var b = Btns.Find(x => x.gameObject == ani.gameObject);
            
            ani.enabled = false;
            b.enabled = false;
        }

        /// <summary>
        /// `index` must be valid in all three parallel lists; the battle flag is overwritten on
        /// every call.
        /// </summary>
        public void ChangeIconAndText(int index, Sprite icon, Sprite icon_on, string text, bool Inbattle = false)
        {
            BtnImage[index].sprite = icon;
            BtnImage_On[index].sprite = icon_on;
            BtnText[index].Text = text;
            bIsInBattle = Inbattle;
        }

        public enum ConfirmType
        {
            Return,
            Exit,

            Restart,
        }


        /// <summary>
        /// Sets `btnIsdown`, blocks input for `btnPressAniTime`, then dispatches by button index: 0
        /// closes with animation; 1 opens `UISaveLoad` with `SetSaveLoad(true)`, or in battle asks
        /// for a restart; 2 opens it with `SetSaveLoad(false)`; 3 opens options; 4 and 5 ask to
        /// return or exit. For indices 0–3, `btnIsdown` stays set until the next `Show`.
        /// </summary>
        public async void OnSettingBtnPressed(int index)
        {
            btnIsdown = true;
            BlockActive(true);
            await btnPressAniTime;
            
            BlockActive(false);
            switch (index)
            {
                case 0:
                    WaitHideAni();
                    break;
                case 1:
                    if(!bIsInBattle)
                    {
                        Hide();
                        var lg = Game.UI.Open<UISaveLoad>();
                        lg.SetSaveLoad(true);
                    }
                    else
                    {
                        controller.OpenConfirmWindow(ConfirmType.Restart);
                        BlockActive(false);
                    }

                    break;
                case 2:
                    Hide();
                    var g = Game.UI.Open<UISaveLoad>();
                    g.SetSaveLoad(false);
                    break;
                case 3:
                    Hide();
                    Game.UI.Open<UIOption>();
                    break;
                case 4:
                    controller.OpenConfirmWindow(ConfirmType.Return);
                    break;
                case 5:
                    controller.OpenConfirmWindow(ConfirmType.Exit);
                    break;
                default:
                    break;
            }
        }

    }
}
