/*
 * Runs the options screen, which has Game, Image and HotKey tabs over two row lists. Widget
 * callbacks write into a private OptionData, set IsChanged and ask CtrlOption to redraw, and
 * saving or leaving goes through confirm windows whose results return to the matching _OnResult
 * handler. Input moves through three states: Item (moving between rows), Adjust (editing the
 * chosen row) and KeySet (a coroutine polls every KeyCode each frame to capture a new binding).
 * The controller is created in Show, so Show must run before any callback that uses it.
 */
using Artemis;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Utility;
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Fenratro.UI
{
    public class UIOption : UIForm
    {
        /// <summary>
        /// Working copy of the settings. It is filled through SetoptionData and is the only object
        /// the callbacks edit.
        /// </summary>
        private OptionData optionData = new OptionData();
        /// <summary>
        /// True once any value is edited and not yet saved. Leaving the screen or switching tab
        /// while it is set asks for confirmation first.
        /// </summary>
        private bool IsChanged = false;
        /// <summary>
        /// Language in effect before the first language change, or -1 when the chosen language
        /// equals it. A value other than -1 routes saving through the store window, which ends the
        /// process.
        /// </summary>
        private int dataLanguage = -1;
        private bool bPreviewSound = true;
        private bool bFirstTime = false;

        [SerializeField]
        private WGTab optionTab;
        [SerializeField]
        private List<GameObject> OptionType;
        [SerializeField]
        private WGTabScroll GameSetting, HotKeySetting;
        [SerializeField]
        private InputSelectable SettingSelectable, HotKeySelectable;
        [SerializeField]
        private TouchController TouchArea;
        [SerializeField]
        private GameObject Blocker;
        [SerializeField]
        private WGKeyTip keyTip;
        [SerializeField]
        private Image RestoreKeyTip, ApplyKeyTip;

        /// <summary>
        /// Tab now shown. changedTab holds the tab a switch request wants while its confirm window
        /// is open.
        /// </summary>
        private TabType currentTab = TabType.Game;
        private TabType changedTab = TabType.Game;
        private OptionState currentState = OptionState.Item;

        /// <summary>
        /// Border widgets of the settings list and the hotkey list. Only the active tab's set is
        /// used for deselection.
        /// </summary>
        private WGBorder[] GameBorder, KeyBorder;

        public enum ConfirmWindowType
        {
            Store,
            Exit,
            Switch,
            SameKey,
            Apply,
            Restore
        }
        public enum OptionState
        {
            Item,
            Adjust,
            KeySet
        }
        public enum TabType
        {
            Game,
            Image,
            HotKey
        }

        bool IsJoystick = false;
        /// <summary>
        /// The row last reported by OnOptionIsOn. Key text updates and setting cancellation during
        /// rebinding go to it.
        /// </summary>
        private WGOptionScrollBtn currentBtn = new WGOptionScrollBtn();
        private CtrlOption controller;
        private InputSelectable currentSelectable, nextSelectable;
        private InputNavigation SettingNavi, HotKeyNavi;

        /// <summary>
        /// Open state of each dropdown, set by OnDropDown. Cancel and right click close an open one
        /// before doing anything else.
        /// </summary>
        private Dictionary<WGDropDown, bool> dropMenuDic = new Dictionary<WGDropDown, bool>();

        Components.GameCamera camera;

        private WGOptionScrollBtn.OptionType currentOptionType;
        /// <summary>
        /// Rebinding context: keySet is the slot being set and GetKey the action. tempKeyCode holds
        /// a pressed code that clashes with another binding, and ChangeKey/ChangeKeyIndex locate
        /// that clashing binding.
        /// </summary>
        private OptionItemInfo.KeySet keySet;
        private Key GetKey;
        private KeyCode tempKeyCode;
        private Key ChangeKey;
        private int ChangeKeyIndex;

        /// <summary>
        /// Both border arrays are indexed in the same loop bound by GameBorder's length, so
        /// KeyBorder must hold at least as many borders.
        /// </summary>
        protected override void Awake()
        {
            TouchArea.OnMouseDown += OnMouseDown;

            GameBorder = OptionType[0].GetComponentsInChildren<WGBorder>();
            KeyBorder = OptionType[1].GetComponentsInChildren<WGBorder>();

            for (int i = 0; i < GameBorder.Length; i++)
            {
                GameBorder[i].onSelect = OnBorderSelect;
                KeyBorder[i].onSelect = OnBorderSelect;
            }

            base.Awake();
        }

        /// <summary>
        /// Resets the change flag, pushes this form onto input, hides battle and resident UI, blurs
        /// the camera and starts on the settings list.
        /// </summary>
        public override void Show()
        {
            IsChanged = false;

            // The controller is built once and reused on later openings.
            if (controller == null)
            {
                controller = new CtrlOption(this);
            }

            keyTip.SetString(WGKeyTip.TipType.Facility);
            ShowJoystickBtnHint();

            Game.FSM.SendEvent("UI");

            if (Game.FSM.enabledState.stateName == "InBattle") this.UI.Hide<UIBattle>();
            this.UI.HideResidentUI();

            Input?.Push(this);
            base.Show();
            optionTab.Show();
            controller.OnShow();

            optionTab.IsOn(0);

            // Without a main camera, the scene's GameCamera is found and blurred instead.
            if (Game.MainCamera != null) Game.MainCamera.Blur(false, 0.1f, null, 1.5f);
            else
            {
                camera = FindObjectOfType<Fenratro.Components.GameCamera>();
                camera.Mode = camera.Mode;
                camera.Blur(false, 0.1f, null, 1.5f);
            }

            // The previously active selectable is released before the settings list takes over, so
            // only one is registered.
            if (currentSelectable != null) RemoveInputSelectable(currentSelectable);
            currentSelectable = SettingSelectable;
            SetInputSelectable(currentSelectable);
        }

        /// <summary>
        /// Undoes Show. It removes the blur, pops input and reopens whichever UI the current state
        /// machine state uses (resident UI, team member UI or battle UI), then sends UI_END.
        /// </summary>
        public override void Hide()
        {
            if (Game.MainCamera != null) Game.MainCamera.Blur(true, 0.1f, null, 1.5f);
            else
            {
                camera = FindObjectOfType<Fenratro.Components.GameCamera>();
                camera.Mode = camera.Mode;
                camera.Blur(true, 0.1f, null, 1.5f);
            }
            Input?.Pop(this);

            if (Game.FSM.enabledState != null)
            {
                if (Game.FSM.enabledState.stateName == "InNurturance") this.UI.OpenResidentUI();
                else if (Game.FSM.enabledState.stateName == "InGame")
                {
                    this.UI.OpenResidentUI();
                    this.UI.OpenTeamMemeberUI();
                }
                else if (Game.FSM.enabledState.stateName == "InBattle") this.UI.Open<UIBattle>();
            }
            base.Hide();

            Game.FSM.SendEvent("UI_END");

            // The hide callback is cleared after running, so it fires for one closing only.
            OnUIHide?.Invoke();
            OnUIHide = null;
            Game.MusicPlayer.SetVolume();
        }

        #region Slider callback

        /// <summary>
        /// Slider values are stored as given. The music value is also sent as a preview volume so
        /// the change is heard before saving.
        /// </summary>
        public void OnMusicValueChange(float value)
        {
            optionData.MusicVolume = value;
            Game.MusicPlayer.SetPreviewVolume(value);
            IsChanged = true;
            controller.GameOptionsOnShow(optionData);
        }

        public void OnSoundValueChange(float value)
        {
            optionData.SoundVolume = value;
            IsChanged = true;
            controller.GameOptionsOnShow(optionData);
        }

        #endregion 



        #region Toggle callback

        /// <summary>
        /// Example: language 0 is set and tab 2 is chosen, so dataLanguage becomes 0. Choosing tab
        /// 0 again matches dataLanguage, which returns to -1. Choosing tab 1 after tab 2 keeps
        /// dataLanguage at 0.
        /// </summary>
        public void OnLanguageTabIsOn(int index, bool isOn)
        {
            if (isOn)
            {
                if (dataLanguage == -1 && optionData.Language != index) dataLanguage = optionData.Language;
                else if(dataLanguage == index) dataLanguage = -1;
                optionData.Language = index;
                IsChanged = true;
                controller.GameOptionsOnShow(optionData);
            }
        }

        public void OnGridTabIsOn(int index, bool isOn)
        {
            if (isOn)
            {
                
                optionData.Grid = index;
                IsChanged = true;
                controller.GameOptionsOnShow(optionData);
            }
        }

        public void OnElementTabIsOn(int index, bool isOn)
        {
            if (isOn)
            {
                optionData.Element = index;
                IsChanged = true;
                controller.GameOptionsOnShow(optionData);
            }
        }       

        public void OnExploreInfoTabIsOn(int index, bool isOn)
        {
            if (isOn)
            {
                optionData.ExploreInfo = index;
                IsChanged = true;
                controller.GameOptionsOnShow(optionData);
            }
        }

        public void OnSkipSkillTabIsOn(int index, bool isOn)
        {
            if (isOn)
            {
                optionData.SkipSkill = index;
                IsChanged = true;
                controller.GameOptionsOnShow(optionData);
            }
        }

        /// <summary>
        /// Dropdown callbacks store only the index. The text argument is not used.
        /// </summary>
        public void OnModeChange(string text, int index)
        {
            optionData.CurrentMode = index;
            IsChanged = true;
            controller.ImageOptionsOnShow(optionData);
        }

        public void OnResolutionChange(string text, int index)
        {
            optionData.CurrentResolution = index;
            IsChanged = true;
            controller.ImageOptionsOnShow(optionData);
        }

        public void OnQualityTabIsOn(int index, bool isOn)
        {
            if (isOn)
            {
                optionData.Quality = index;
                IsChanged = true;
                controller.ImageOptionsOnShow(optionData);
            }
        }

        public void OnVsyncTabIsOn(int index, bool isOn)
        {
            if (isOn)
            {
                optionData.Vsync = index;
                IsChanged = true;
                controller.ImageOptionsOnShow(optionData);
            }
        }

        #endregion

        #region HotKey callback

        /// <summary>
        /// Starts capturing a new binding for the action whose Key name equals the key string. When
        /// no name matches, GetKey stays Key.None.
        /// </summary>
        public void OnHotKeySet(string key, OptionItemInfo.KeySet type)
        {
            GetKey = Key.None;
            foreach (Key k in Enum.GetValues(typeof(Key)))
            {
                if (k.ToString() == key)
                {
                    GetKey = k;
                    break;
                }
            }

            // The blocker stays active until the capture ends by binding, cancelling or the
            // duplicate-key window.
            Blocker.SetActive(true);

            keySet = type;
            IsChanged = true;
            
            // A controller slot with no connected joystick is cancelled at once. Empty names from
            // GetJoystickNames do not count as connected.
            if (type == OptionItemInfo.KeySet.Controller)
            {
                int c = 0;
                string[] joyStickNames = UnityEngine.Input.GetJoystickNames();

                foreach (string s in joyStickNames)
                {
                    if (!s.IsNullOrEmpty()) c++;
                }

                if (c == 0)
                {
                    currentBtn.CancelSetting(type);
                    currentState = OptionState.Adjust;
                    Blocker.SetActive(false);
                    return;
                }
            }

            StartCoroutine(WaitInput());
        }

        /// <summary>
        /// Polls every KeyCode value, so any key, mouse or joystick code can end the wait.
        /// </summary>
        IEnumerator WaitInput()
        {

            List<KeyCode> keyList = new List<KeyCode>();

            foreach (KeyCode kcode in Enum.GetValues(typeof(KeyCode)))
            {
                keyList.Add(kcode);
            }

            yield return StartCoroutine(WaitForKeyDown(keyList));

        }

        /// <summary>
        /// Runs once per frame until a code is accepted. A pressed code counts only while the state
        /// is KeySet.
        /// </summary>
        private IEnumerator WaitForKeyDown(List<KeyCode> codes)
        {

            bool pressed = false;

            while (!pressed)
            {
                foreach (KeyCode k in codes)
                {
                    if (UnityEngine.Input.GetKeyDown(k) && currentState == OptionState.KeySet)
                    {
                        switch (keySet)
                        {

                            case OptionItemInfo.KeySet.Controller:
                                // In Unity's KeyCode ordering, joystick codes start at
                                // JoystickButton0. Controller slots accept only those codes, and
                                // keyboard slots accept only codes below them, which include mouse
                                // buttons.
                                if (k >= KeyCode.JoystickButton0)
                                {
                                    // With PS4 input these three buttons are skipped and the scan
                                    // moves on to the next code.
                                    if (Input.IsPS4)
                                        if (k == KeyCode.JoystickButton6 || k == KeyCode.JoystickButton7 || k == KeyCode.Joystick1Button12) continue;
                                    pressed = true;
                                }
                                break;
                            default:
                                if (k < KeyCode.JoystickButton0)
                                {
                                    pressed = true;
                                }
                                break;
                        }
                        if (pressed)
                        {
                            // Escape cancels a keyboard slot instead of binding it. A controller
                            // slot never receives Escape, because that code is below
                            // JoystickButton0.
                            if (keySet == OptionItemInfo.KeySet.Controller || k != KeyCode.Escape)
                            {

                                // A code already bound elsewhere is held in tempKeyCode and the
                                // SameKey window opens. Breaking here with pressed true ends the
                                // coroutine, and SameKeyConfirmWindow_OnResult finishes the
                                // capture.
                                if (KeyCodeIsSet(k))
                                {
                                    tempKeyCode = k;
                                    controller.OpenSameKeyConfirmWindow(ConfirmWindowType.SameKey, k);
                                    break;
                                }
                                SetKeycode(GetKey, k, keySet);
                            }
                            else
                            {
                                currentBtn.CancelSetting(keySet);
                                currentState = OptionState.Adjust;
                                Blocker.SetActive(false);
                            }
                            break;
                        }
                    }
                }
                // The state becomes KeySet only at the end of a frame that accepted nothing. If
                // the state was Adjust when capture began, a key already down on the first frame
                // is ignored.
                if (!pressed) currentState = OptionState.KeySet;
                yield return null;  // 在這一行暫停執行 等待下一幀再繼續
            }

        }

        /// <summary>
        /// Searches every action except the exempt ones for the code. It searches the controller
        /// table for joystick codes and the keyboard table otherwise, and records the action, slot
        /// index and table for SameKeyConfirmWindow_OnResult.
        /// </summary>
        private bool KeyCodeIsSet(KeyCode code)
        {
            foreach (Key Gkey in Enum.GetValues(typeof(Key)))
            {
                if (CheckException(Gkey)) continue;
                KeyCode[] CurrentCode = optionData.KeyboardInput[Gkey].KeyCode;
                IsJoystick = false;
                if (code >= KeyCode.JoystickButton0)
                {
                    CurrentCode = optionData.ControllerInput[Gkey].KeyCode;
                    IsJoystick = true;
                }
                for (int i = 0; i < CurrentCode.Length; i++)
                {
                    if (CurrentCode[i] == code)
                    {
                        ChangeKey = Gkey;
                        ChangeKeyIndex = i;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Lists the actions the duplicate search skips.
        /// </summary>
        public bool CheckException(Key key)
        {
            if (key == Key.LeftAxis ||
                key == Key.RightAxis ||
                key == Key.DPadUp ||
                key == Key.DPadDown ||
                key == Key.DPadLeft ||
                key == Key.DPadRight ||
                key == Key.Home ||
                key == Key.FastMovie ||
                key == Key.Apply ||
                key == Key.Default) return true;
            else return false;
        }

        /// <summary>
        /// Writes the code in place: Main into keyboard slot 0, Sub into keyboard slot 1,
        /// Controller into controller slot 0. It then redraws and returns to Adjust. A missing
        /// keyboard entry for the key stops the whole update, including for the controller slot.
        /// </summary>
        private void SetKeycode(Key key, KeyCode keyCode, OptionItemInfo.KeySet Pos)
        {
            if (optionData.KeyboardInput[key] == null) return;
            switch (Pos)
            {
                case OptionItemInfo.KeySet.Main:
                    optionData.KeyboardInput[key].KeyCode[0] = keyCode;
                    break;
                case OptionItemInfo.KeySet.Sub:
                    optionData.KeyboardInput[key].KeyCode[1] = keyCode;
                    break;
                case OptionItemInfo.KeySet.Controller:
                    optionData.ControllerInput[key].KeyCode[0] = keyCode;
                    break;
            }
            controller.HotkeyOptionsOnShow(optionData, false);

            
            // The row text comes from the controller's code-to-text conversion of the new key
            // code.
            currentBtn.SetKeyText(Pos, controller.codeChange.KeyCodeTostring(keyCode), true);
            currentState = OptionState.Adjust;
            Blocker.SetActive(false);
        }
        #endregion

        public void OnDropDown(bool isDown,WGDropDown drop)
        {
            dropMenuDic[drop] = isDown;
        }

        /// <summary>
        /// Plays the preview at the edited sound volume, not the saved one.
        /// </summary>
        public void PlayPreviewSound()
        {
            Game.MusicPlayer.PlayPreviewSound(optionData.SoundVolume);
        }

        /// <summary>
        /// A pending language change uses the store window, which saves and then ends the process.
        /// Any other change uses the apply window.
        /// </summary>
        public void OnStoreBtnPressed()
        {
            if (dataLanguage != -1)
            {
                controller.OpenStoreConfirmWindow();
            }
            else
            {
                controller.OpenApplyConfirmWindow();
            }
        }

        public void OnRestoreDefaultPressed()
        {
            controller.OpenRestoreConfirmWindow();
        }

        /// <summary>
        /// Index 0, 1 or 2 picks Game, Image or HotKey. Any other index leaves changedTab as it
        /// was. With unsaved edits the switch waits for the Switch window, which reads changedTab.
        /// </summary>
        public void OnTabIsClick(int index)//導航列TAB選擇
        {
            if ((int)currentTab == index) return;
            switch (index)
            {
                case 0:
                    changedTab = TabType.Game;
                    break;
                case 1:
                    changedTab = TabType.Image;
                    break;
                case 2:
                    changedTab = TabType.HotKey;
                    break;
            }
            if (IsChanged)
            {
                controller.OpenExitConfirmWindow(ConfirmWindowType.Switch);
            }
            else optionTab.IsOn(index);
        }

        /// <summary>
        /// Copies each field across. The lists are assigned by reference, while the two binding
        /// tables go through OptionData's copying setters.
        /// </summary>
        public void SetoptionData(OptionData data)
        {
            optionData.ScreenModes = data.ScreenModes;
            optionData.CurrentMode = data.CurrentMode;
            optionData.Resolutions = data.Resolutions;
            optionData.CurrentResolution = data.CurrentResolution;
            optionData.Quality = data.Quality;
            optionData.MusicVolume = data.MusicVolume;
            optionData.SoundVolume = data.SoundVolume;
            optionData.Language = data.Language;
            optionData.Grid = data.Grid;
            optionData.Element = data.Element;
            optionData.Vsync = data.Vsync;
            optionData.ExploreInfo = data.ExploreInfo;
            optionData.SkipSkill = data.SkipSkill;
            optionData.dropDowns = data.dropDowns;
            optionData.KeyboardInput = data.KeyboardInput;
            optionData.ControllerInput = data.ControllerInput;
        }

        #region CofirmWindow callback


        /// <summary>
        /// Opens a message window and routes its yes/no result to the handler for the given type.
        /// </summary>
        public void OpenConfirmWindow(string message, ConfirmWindowType type)
        {
            switch (type)
            {
                case ConfirmWindowType.Store:
                    this.UI.OpenMessageWindow(message, StoreConfirmWindow_OnResult);
                    break;
                case ConfirmWindowType.Exit:
                    this.UI.OpenMessageWindow(message, ExitConfirmWindow_OnResult);
                    break;
                case ConfirmWindowType.Switch:
                    this.UI.OpenMessageWindow(message, SwitchTabConfirmWindow_OnResult);
                    break;
                case ConfirmWindowType.SameKey:
                    this.UI.OpenMessageWindow(message, SameKeyConfirmWindow_OnResult);
                    break;
                case ConfirmWindowType.Apply:
                    this.UI.OpenMessageWindow(message, ApplyConfirmWindow_OnResult);
                    break;
                case ConfirmWindowType.Restore:
                    this.UI.OpenMessageWindow(message, RestoreConfirmWindow_OnResult);
                    break;
            }
        }

        /// <summary>
        /// On yes it saves, shuts down the Steam API and kills the current process. On no it
        /// restores the language held in dataLanguage and redraws the Game options.
        /// </summary>
        private void StoreConfirmWindow_OnResult(bool result)
        {
            if (result)
            {
                controller.StoreSetting(optionData);
                IsChanged = false;
                SteamAPI.Shutdown();
                Process.GetCurrentProcess().Kill();
            }
            else
            {
                optionData.Language = dataLanguage;
                controller.GameOptionsOnShow(optionData, true);
                dataLanguage = -1;
            }
        }

        private void ExitConfirmWindow_OnResult(bool result)
        {
            if (result)
            {   
                Hide();
            }
        }

        /// <summary>
        /// On no the tab stays as it is and IsChanged keeps its value.
        /// </summary>
        private void SwitchTabConfirmWindow_OnResult(bool result)
        {
            if (result)
            {
                switch (changedTab)
                {
                    case TabType.Game:
                        optionTab.IsOn(0);
                        break;
                    case TabType.Image:
                        optionTab.IsOn(1);
                        break;
                    case TabType.HotKey:
                        optionTab.IsOn(2);
                        break;
                }
            }
        }

        /// <summary>
        /// On yes the new code is bound to the action being edited first, and then the clashing
        /// slot is cleared to code 0. Example: a keyboard clash at index 1 gives Sub, so the Sub
        /// button of ChangeKey is refreshed.
        /// </summary>
        private void SameKeyConfirmWindow_OnResult(bool result)
        {
            if (result)
            {
                OptionItemInfo.KeySet pos = OptionItemInfo.KeySet.Main;
                SetKeycode(GetKey, tempKeyCode, keySet);
                if (!IsJoystick && ChangeKeyIndex == 0)
                    pos = OptionItemInfo.KeySet.Main;
                else if (!IsJoystick && ChangeKeyIndex == 1) pos = OptionItemInfo.KeySet.Sub;
                else pos = OptionItemInfo.KeySet.Controller;

                if (!IsJoystick) optionData.KeyboardInput[ChangeKey].KeyCode[ChangeKeyIndex] = 0;
                else optionData.ControllerInput[ChangeKey].KeyCode[ChangeKeyIndex] = 0;

                controller.HotkeyOptionsOnShow(optionData, false);

                controller.CheckBtnInfo(ChangeKey, pos, 0);
            }
            else
            {
                // On no the capture is dropped and the row returns to Adjust with the old binding.
                currentBtn.CancelSetting(keySet);
                currentState = OptionState.Adjust;
                Blocker.SetActive(false);
            }
        }

        /// <summary>
        /// Game and Image share one store call, and the HotKey tab uses the key store call.
        /// </summary>
        private void ApplyConfirmWindow_OnResult(bool result)
        {
            if (result)
            {
                switch (currentTab)
                {
                    case TabType.Game:
                    case TabType.Image:
                        controller.StoreSetting(optionData);
                        break;
                    case TabType.HotKey:
                        controller.StoreKeySetting(optionData);
                        break;
                }
                IsChanged = false;
            }
        }

        /// <summary>
        /// Replaces the current tab's values with defaults, returns to row browsing on the first
        /// row and saves the tab immediately.
        /// </summary>
        private void RestoreConfirmWindow_OnResult(bool result)
        {
            if (result)
            {
                controller.RestoreDefault(optionData, currentTab);
                SwitchToItem();
                IsChanged = true;
                //內容物直接從預設那項開始
                currentSelectable.CurrentSelected = currentSelectable.InputNavigations[0];

                switch (currentTab)
                {
                    case TabType.Game:
                    case TabType.Image:
                        controller.StoreSetting(optionData);
                        break;
                    case TabType.HotKey:
                        controller.StoreKeySetting(optionData);
                        break;
                }
            }
        }

        #endregion CofirmWindow

        #region OptionTap callback
        /// <summary>
        /// Index 0 and 1 share the settings list with different content, and index 2 uses the
        /// hotkey list. Each case releases the current selectable and asks the controller for that
        /// tab's config.
        /// </summary>
        public void OnOptionTabIsOn(int index, bool isOn)
        {
            if (isOn)
            {
                switch (index)
                {
                    case 0:
                        RemoveInputSelectable(currentSelectable);
                        currentSelectable = SettingSelectable;
                        currentTab = TabType.Game;
                        OptionType[0].SetActive(true);
                        OptionType[1].SetActive(false);
                        controller.GetGameOptionsConfig();
                        break;
                    case 1:
                        RemoveInputSelectable(currentSelectable);
                        currentSelectable = SettingSelectable;
                        currentTab = TabType.Image;
                        OptionType[0].SetActive(true);
                        OptionType[1].SetActive(false);
                        controller.GetImageOptionsConfig();
                        break;
                    case 2:
                        RemoveInputSelectable(currentSelectable);
                        currentSelectable = HotKeySelectable;
                        currentTab = TabType.HotKey;
                        OptionType[0].SetActive(false);
                        OptionType[1].SetActive(true);
                        controller.GetHotkeyOptionsConfig();
                        break;
                }
                // Loading a tab discards pending edits, so the change flag resets, and the tab starts at
                // its rows.
                IsChanged = false;
                currentState = OptionState.Item;
                SetInputSelectable(currentSelectable);
                currentSelectable.CurrentSelected = currentSelectable.InputNavigations[0];
            }
        }
        #endregion OptionTap callback

        /// <summary>
        /// Records the row the cursor reached, so a later Submit knows which selectable and option
        /// type to enter.
        /// </summary>
        public void OnOptionIsOn(InputSelectable selectable, WGOptionScrollBtn.OptionType type, WGOptionScrollBtn currentBtn)
        {
            nextSelectable = selectable;
            currentOptionType = type;
            this.currentBtn = currentBtn;
        }

        public void OnOptionBtnUpdated(IScrollItme item) => controller.UpdateOptionBtn(item);

        /// <summary>
        /// Shows the list that matches the tab, hides the other and rebuilds it with dataCount
        /// rows.
        /// </summary>
        public void UpdateOption(TabType type, int dataCount, bool isReset)
        {
            switch (type)
            {
                case TabType.Game:
                case TabType.Image:
                    GameSetting.gameObject.SetActive(true);
                    HotKeySetting.gameObject.SetActive(false);
                    GameSetting.UpdateWidget(dataCount, isReset);
                    break;
                case TabType.HotKey:
                    GameSetting.gameObject.SetActive(false);
                    HotKeySetting.gameObject.SetActive(true);
                    HotKeySetting.UpdateWidget(dataCount, isReset);
                    break;
            }
        }

        /// <summary>
        /// Keeps one highlighted border: every other border in the active tab's set is deselected.
        /// </summary>
        public void OnBorderSelect(WGBorder border)
        {
            WGBorder[] arrs = KeyBorder;
            if (currentTab != TabType.HotKey) arrs = GameBorder;
            for (int i = 0; i < arrs.Length; i++)
            {
                if (arrs[i] != border) arrs[i].OnDeSelect();
            }
        }


        /// <summary>
        /// Leaves editing and returns the cursor to the row saved by SwitchToAdjust. On the HotKey
        /// tab the key button also goes back to its normal look.
        /// </summary>
        public void SwitchToItem()
        {
            Debug.Log("SwitchToItem");
            currentState = OptionState.Item;
            RemoveInputSelectable(currentSelectable);
            if (currentTab == TabType.HotKey)
            {
                currentSelectable = HotKeySelectable;
                currentSelectable.CurrentSelected = HotKeyNavi;
                currentBtn.SetKeyBtnNormal();
            }
            else
            {
                currentSelectable = SettingSelectable;
                currentSelectable.CurrentSelected = SettingNavi;
            }
            SetInputSelectable(currentSelectable);
        }

        /// <summary>
        /// Saves the current row navigation before handing input to the selectable recorded by
        /// OnOptionIsOn.
        /// </summary>
        public void SwitchToAdjust()
        {
            Debug.Log("SwitchToAdjust");
            currentState = OptionState.Adjust;
            if (currentTab == TabType.HotKey) HotKeyNavi = currentSelectable.CurrentSelected;
            else SettingNavi = currentSelectable.CurrentSelected;

            RemoveInputSelectable(currentSelectable);
            currentSelectable = nextSelectable;

            SetInputSelectable(currentSelectable);
        }

        /// <summary>
        /// Shows the Restore and Apply button icons only for joystick input, using the Y and X
        /// images.
        /// </summary>
        private void ShowJoystickBtnHint()
        {
            if (Input.CurrentInputType == InputType.Joystick)
            {
                RestoreKeyTip.gameObject.SetActive(true);
                ApplyKeyTip.gameObject.SetActive(true);
                RestoreKeyTip.sprite = controller.codeChange.GetJoyStickImage(Key.Y, KeyInfo.WayType.All);
                ApplyKeyTip.sprite = controller.codeChange.GetJoyStickImage(Key.X, KeyInfo.WayType.All);
            }
            else
            {
                RestoreKeyTip.gameObject.SetActive(false);
                ApplyKeyTip.gameObject.SetActive(false);
            }
        }

        #region Input
        /// <summary>
        /// Refreshes the hints on every key. While a binding is being captured, all keys are
        /// ignored here so the coroutine alone reads input.
        /// </summary>
        public override void OnKeyDown(Key key)
        {
            ShowJoystickBtnHint();
            keyTip.SetString(WGKeyTip.TipType.Facility);
            if (currentState == OptionState.KeySet) return;
            switch (key)
            {        
                // On the HotKey tab in Adjust, Submit goes straight to the base handler. In Item,
                // Submit first enters Adjust. Dropdowns and sliders then get their first element
                // selected and the Submit forwarded.
                case Key.Submit:
                    if (currentTab == TabType.HotKey && currentState == OptionState.Adjust)
                    {
                        base.OnKeyDown(key);
                        break;
                    }
                    if (currentState == OptionState.Item)
                    {
                        SwitchToAdjust();
                        if (currentTab == TabType.HotKey) currentSelectable.CurrentSelected = currentSelectable.InputNavigations[0];
                    }
                    if (currentOptionType == WGOptionScrollBtn.OptionType.DropMenu || currentOptionType == WGOptionScrollBtn.OptionType.Slider)
                    {
                        currentSelectable.CurrentSelected = currentSelectable.InputNavigations[0];
                        base.OnKeyDown(key);
                        break;
                    }
                    break;

                // Cancel works in layers. On the Image tab an open dropdown is committed and
                // closed first. Otherwise browsing rows leaves the screen (asking first if edits
                // are unsaved), and editing returns to the rows.
                case Key.Cancel:
                    if (currentState == OptionState.Item)
                    {
                        if (currentTab == TabType.Image)
                        {
                            // 判斷圖形選單的子項目是否正在開啟
                            foreach (KeyValuePair<WGDropDown, bool> keyValue in dropMenuDic)
                            {
                                if (keyValue.Value)
                                {
                                    keyValue.Key.drop.onValueChanged.Invoke(keyValue.Key.drop.value); //同步所選以下拉選單的Value
                                    keyValue.Key.drop.Hide();   //關閉它
                                    return;
                                }
                            }
                        }
                        if (IsChanged) controller.OpenExitConfirmWindow(ConfirmWindowType.Exit);
                        else Hide();
                    }
                    else if (currentState == OptionState.Adjust)
                    {
                        SwitchToItem();
                    }
                    // Reached only when no dropdown was closed above.
                    base.OnKeyDown(key);
                    break;
                case Key.Default:
                    OnRestoreDefaultPressed();
                    break;
                case Key.Apply:
                    OnStoreBtnPressed();
                    break;
                // LT and RT step to the previous or next tab through OnTabIsClick. At the first or
                // last tab the key goes to the base handler instead.
                case Key.LT:
                    if (currentTab == TabType.Game)
                    {
                        base.OnKeyDown(key);
                        break;
                    }
                    OnTabIsClick((int)currentTab - 1);
                    break;
                case Key.RT:
                    if((int)currentTab == Enum.GetValues(typeof(TabType)).Length - 1)
                    {
                        base.OnKeyDown(key);
                        break;
                    }
                    OnTabIsClick((int)currentTab + 1);
                    break;
                default:
                    base.OnKeyDown(key);
                    break;
            }
        }

        /// <summary>
        /// A right click follows the same order as Cancel but is not forwarded to the base handler.
        /// </summary>
        private void OnMouseDown(float x, float y, PointerEventData.InputButton button)
        {
            if (button == PointerEventData.InputButton.Right)
            {
                if (currentState == OptionState.Item)
                {
                    if (currentTab == TabType.Image)
                    {
                        // 判斷圖形選單的子項目是否正在開啟
                        foreach (KeyValuePair<WGDropDown, bool> keyValue in dropMenuDic)
                        {
                            if (keyValue.Value)
                            {
                                keyValue.Key.drop.onValueChanged.Invoke(keyValue.Key.drop.value); //同步所選以下拉選單的Value
                                keyValue.Key.drop.Hide();   //關閉它
                                return;
                            }
                        }
                    }
                    if (IsChanged) controller.OpenExitConfirmWindow(ConfirmWindowType.Exit);
                    else Hide();
                }
                else if (currentState == OptionState.Adjust)
                {
                    SwitchToItem();
                }
            }
        }
        #endregion
    }

}
