/*
 * Save/load screen with slot tabs and a scrolling list of slots, driven by a CtrlSaveLoad. Show
 * enters the "UI" state, hides the battle and resident UI, pushes input and blurs the camera. Hide
 * undoes these steps, reopens the UI that fits the current game state and fires OnUIHide once. Tab
 * and slot events go to the controller, UpdateTitle and UpdateSaveLoad redraw the view, and a
 * confirm window gates the final step.
 */
using System;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Resource;
using Fenratro.Utility;
using Fenratro.Components;
using Fenratro.Manager;
using Fenratro.FSM.Battle;
using UnityEngine;
using UnityEngine.EventSystems;
using Fenratro.Events;

namespace Fenratro.UI {
    public class UISaveLoad : UIForm
    {
        [SerializeField] private WGText title;
        [SerializeField] private WGTab tab;
        [SerializeField] private WGTabScroll saveload;
        [SerializeField] private TouchController TouchArea;
        [SerializeField] private WGKeyTip keyTip;

        private CtrlSaveLoad controller;
        private GameCamera camera;
        /// <summary>
        /// Invoked after the screen is closed by the cancel key or a right click.
        /// </summary>
        public Action OnEnterMain;

        protected override void Awake()
        {
            TouchArea.OnMouseDown += OnMouseDown;
            base.Awake();
        }

        public override void Show()
        {
            if (controller == null)
            {
                controller = new CtrlSaveLoad(this);
            }

            keyTip.SetString(WGKeyTip.TipType.Facility);

            Game.FSM.SendEvent("UI");
            
            // The battle HUD is hidden only in the "InBattle" state, and Hide reopens it for that
            // same state.
            if(Game.FSM.enabledState.stateName == "InBattle")
                UI.Hide<UIBattle>();
            UI.HideResidentUI();

            Input?.Push(this);
            base.Show();
            SetInputSelectable(saveload.Selectable);
            // Without a main camera the scene is searched for a GameCamera. Show passes false and
            // Hide passes true to Blur, each over 0.1.
            if (Game.MainCamera != null)
                Game.MainCamera.Blur(false, 0.1f);
            else
            {
                camera = FindObjectOfType<GameCamera>();
                camera.Mode = camera.Mode;
                camera.Blur(false, 0.1f);
            }
            
        }

        public override void Hide()
        {
            if (Game.MainCamera != null)
                Game.MainCamera.Blur(true, 0.1f);
            else
            {
                camera = FindObjectOfType<GameCamera>();
                camera.Mode = camera.Mode;
                camera.Blur(true, 0.1f);
            }
            // The tab and slot selections are set to index 1 before the screen hides.
            tab.IsOn(1);
            saveload.IsOn(1);
            tab.Hide();
            base.Hide();
            Game.FSM.SendEvent("UI_END");
            Input?.Pop(this);

            // The current state decides what is restored: "InNurturance" reopens the resident UI,
            // "InGame" also reopens the team member UI, and "InBattle" reopens the battle HUD.
            // Other states reopen nothing.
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
            // Clearing after the invoke makes each OnUIHide handler fire for a single close only.
            OnUIHide = null;
            saveload.Selectable.CurrentSelected = null;            
        }

        /// <summary>
        /// Unlike Show and Hide, these switch the blur with a duration of 0 and do nothing when
        /// there is no main camera.
        /// </summary>
        public void ShowBlur()
        {
            if (Game.MainCamera != null)
                Game.MainCamera.Blur(false, 0);
        }

        public void HideBlur()
        {
            if (Game.MainCamera != null)
                Game.MainCamera.Blur(true, 0);
        }

        public override void OnKeyDown(Key key)
        {
            keyTip.SetString(WGKeyTip.TipType.Facility);
            switch (key)
            {
                case Key.LT:
                    // With the tab bar hidden, the trigger keys fall back to the base handling.
                    if (!tab.isActiveAndEnabled) { base.OnKeyDown(key); break; }
                    // LT stops at the first tab and RT at the last; with three tabs and tab 1
                    // selected, LT turns on tab 0 and RT turns on tab 2.
                    if (tab.Selectable.CurrentSelected == tab.Selectable.InputNavigations[0]) return;
                    int index = tab.Selectable.InputNavigations.IndexOf(tab.Selectable.CurrentSelected);
                    tab.IsOn(index - 1);
                    break;
                case Key.RT:
                    if (!tab.isActiveAndEnabled) { base.OnKeyDown(key); break; }
                    int c = tab.Selectable.InputNavigations.Count;
                    if (tab.Selectable.CurrentSelected == tab.Selectable.InputNavigations[c - 1]) return;
                    index = tab.Selectable.InputNavigations.IndexOf(tab.Selectable.CurrentSelected);
                    tab.IsOn(index + 1);
                    break;
                // Cancel closes the screen and hands control back through OnEnterMain, as a right
                // click does.
                case Key.Cancel:
                    Hide();
                    OnEnterMain?.Invoke();
                    break;
                default:
                    base.OnKeyDown(key);
                    break;
            }
        }

        private void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
        {
            if (btn == PointerEventData.InputButton.Right)
            {
                Hide();
                OnEnterMain?.Invoke();
            }

        }

        public void UpdateTitle(string text)
        {
            title.Text = text;
        }

        /// <summary>
        /// 存讀檔更新(新遊戲的時候用)
        /// </summary>
        public void UpdateSaveLoad()
        {
            // Only in save mode is the controller first set to tab 0; tab 0 is then turned on in
            // either mode.
            if (controller.isSave)
                controller.UpdateSaveLoad(0);//回到主頁面
            tab.Show();
            tab.IsOn(0);
        }

        public void OnTabBtnIsOn(int index, bool isOn)
        {
            if (isOn) controller.UpdateSaveLoad(index);
        }

        public void SetSaveLoad(bool isSave = true)
        {
            controller.OnShow(isSave);
        }

        public void UpdateSaveLoad(int dataCount, bool isReset, bool reExecute = true)
        {
            // The list is activated before the rebuild, and isReset turns slot 0 on afterwards.
            saveload.gameObject.SetActive(true);
            saveload.UpdateWidget(dataCount, isReset);
            if (isReset)
            {
                saveload.IsOn(0);
            }         
            if (reExecute)
            {
                saveload.ExecuteTabIsOn();
            }
        }

        /// <summary>
        /// A slot button that is on and scrolled to another slot selects that slot.
        /// </summary>
        public void OnSaveLoadUpdated(IScrollItme item)
        {
            controller.UpdateSaveLoadBtn(item);
            // The cast needs every list item to be a WGTabBtn; any other item type makes it throw
            // InvalidCastException.
            if (((WGTabBtn)item).IsOn) OnSaveLoadBtnIsOn(item.Index, true);
        }

        public void OnSaveLoadBtnIsOn(int index, bool isOn)
        {
            if (isOn) controller.UpdateSelectSaveIndex(index);
        }

        public void OnSaveLoadBtnPressed() => controller.ExecuteSaveLoad();

        public void OpenConfirmWindow(string message)
        {
            UI.OpenMessageWindow(message, ConfirmWindow_OnResult, false);
        }

        private void ConfirmWindow_OnResult(bool result)
        {
            // Declining does nothing. On confirm, a running battle is ended through the battle
            // state machine before controller.ConfirmSaveLoad runs.
            if (result)
            {
                if (Game.FSM.enabledState.stateName == "InBattle")
                {
                    EndBattleEventArgs e = new EndBattleEventArgs();
                    Game.BattleStateMachine.SendEvent("ENDBATTLE", e);
                }
                controller.ConfirmSaveLoad();
            }     
        }
    }
}
