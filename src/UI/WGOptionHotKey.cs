/*
 * Drives one hotkey option row with three bindings: main key, sub key and controller. ShowHotKey
 * fills the texts, shows the controller binding as an icon or as text, and wires each button to
 * data.KeySetEvent. It also enables the buttons and disable covers from the edit flags, and
 * rebuilds the row's navigation from the full list saved in Awake, removing entries for locked
 * bindings. CancelSetting, SetBtnText and SetNormalDynamic then drive the three UIDynamic
 * animations. Indexes 0 to 2 in uiDynamics and DisableCover stand for main, sub and controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fenratro.Controller;


namespace Fenratro.UI
{
    public class WGOptionHotKey : UIWidget
    {
        [SerializeField]
        WGText MainText;
        [SerializeField]
        WGText SubText;
        [SerializeField]
        WGText ControllerText;
        [SerializeField]
        Image ControllerIcon;
        [SerializeField]
        WGBtn MainBtn;
        [SerializeField]
        WGBtn SubBtn;
        [SerializeField]
        WGBtn ControllerBtn;
        [SerializeField]
        InputSelectable selectable;
        [SerializeField]
        GameObject[] DisableCover;

        private UIDynamic[] uiDynamics;

        List<InputNavigation> normalNavigation = new List<InputNavigation>();

        private bool ControllerCanEdit = true;
        private bool MainKeyCanEdit = true;
        private bool SubKeyCanEdit = true;

        private KeyCodeChange codeChange = new KeyCodeChange();

        protected override void Awake()
        {
            // Indexes 0 to 2 in uiDynamics follow hierarchy order and must match main, sub and
            // controller.
            uiDynamics = GetComponentsInChildren<UIDynamic>();
            normalNavigation.Clear();
            // Snapshot of the full navigation list, taken before any edits, so each ShowHotKey can
            // start again from it.
            normalNavigation.AddRange(selectable.InputNavigations);
            base.Awake();
        }

        public void ShowHotKey(OptionItemInfo data) {
            Show();
            MainText.Text = data.MainKey;
            SubText.Text = data.SubKey;
            KeyCode temCode = KeyCode.None;
            // Linear scan of KeyCode names for one equal to the stored controller key; the first
            // match wins. If nothing matches, temCode stays None.
            foreach (KeyCode code in Enum.GetValues(typeof(KeyCode))) {
                if (code.ToString() == data.ControllerKey) {
                    temCode = code;
                    break;
                }
            }
            // A KeyCode name shows its joystick sprite. LT and RT, which are matched as Key names,
            // get their own sprites. Any other string is shown as plain text.
            if (temCode != KeyCode.None) {
                ControllerIcon.gameObject.SetActive(true);
                ControllerText.gameObject.SetActive(false);
                ControllerIcon.sprite = codeChange.GetJoyStickImage(temCode.ToString());
            }
            else if (data.ControllerKey == Key.LT.ToString()) {
                ControllerIcon.gameObject.SetActive(true);
                ControllerText.gameObject.SetActive(false);
                ControllerIcon.sprite = codeChange.GetJoyStickImage(Key.LT);
            } else if (data.ControllerKey == Key.RT.ToString()) {
                ControllerIcon.gameObject.SetActive(true);
                ControllerText.gameObject.SetActive(false);
                ControllerIcon.sprite = codeChange.GetJoyStickImage(Key.RT);
            } else
            {
                ControllerIcon.gameObject.SetActive(false);
                ControllerText.gameObject.SetActive(true);
                ControllerText.Text = data.ControllerKey;
            }
            
            BtnEventSet(MainBtn, data, OptionItemInfo.KeySet.Main);
            BtnEventSet(SubBtn, data, OptionItemInfo.KeySet.Sub);
            BtnEventSet(ControllerBtn, data, OptionItemInfo.KeySet.Controller);

            // This runs before the flags below are updated, so it uses the previous row's flags.
            // The covers are therefore set again after the flags change.
            SetNormalDynamic();

            ControllerBtn.enabled = data.ControllerCanEdit;
            ControllerCanEdit = data.ControllerCanEdit;

            MainBtn.enabled = data.MainKeyCanEdit;
            SubBtn.enabled = data.SubKeyCanEdit;
            MainKeyCanEdit = data.MainKeyCanEdit;
            SubKeyCanEdit = data.SubKeyCanEdit;

            DisableCover[0].SetActive(!MainKeyCanEdit);
            DisableCover[1].SetActive(!SubKeyCanEdit);
            DisableCover[2].SetActive(!ControllerCanEdit);

            selectable.InputNavigations.Clear();
            selectable.InputNavigations.AddRange(normalNavigation);

            // Navigation is assumed to be ordered main, sub, then controller last. For example,
            // with all three locked and three entries, removing index 0 leaves [sub, ctrl], then
            // index 0 again leaves [ctrl], and the last removal empties the list.
            int temDeleteCount = 0;
            if (!data.MainKeyCanEdit)
            {
                selectable.InputNavigations.RemoveAt(0);
                temDeleteCount++;
            }
            if (!data.SubKeyCanEdit)
            {
                // Once main has been removed, sub has shifted from index 1 to index 0.
                if(temDeleteCount > 0)
                    selectable.InputNavigations.RemoveAt(0);
                else
                    selectable.InputNavigations.RemoveAt(1);
            }
            if (!data.ControllerCanEdit)
            {
                // The controller entry is taken to be the last one.
                int temIndex = selectable.InputNavigations.Count;
                selectable.InputNavigations.RemoveAt(temIndex - 1);
            }


        }

        private void BtnEventSet(WGBtn btn, OptionItemInfo data, OptionItemInfo.KeySet set) {
            // Old listeners are cleared so that reusing the row for another option doesn't stack
            // handlers. Submit and pointer click both report the same option name and binding.
            btn.Submit.RemoveAllListeners();
            btn.Submit.AddListener((a) =>
            {
                data.KeySetEvent(data.OptionName, set);
            });
            btn.PointerClick.RemoveAllListeners();
            btn.PointerClick.AddListener((a) =>
            {
                data.KeySetEvent(data.OptionName, set);
            });
        }
        /// <summary>
        /// Puts the highlight back on the binding whose edit was cancelled.
        /// </summary>
        public void CancelSetting(OptionItemInfo.KeySet set)
        {
            switch (set)
            {
                case OptionItemInfo.KeySet.Main:
                    uiDynamics[0].SetTrigger("Highlighted");
                    break;
                case OptionItemInfo.KeySet.Sub:
                    uiDynamics[1].SetTrigger("Highlighted");
                    break;
                case OptionItemInfo.KeySet.Controller:
                    uiDynamics[2].SetTrigger("Highlighted");
                    break;
            }
        }
        public void SetBtnText(OptionItemInfo.KeySet set, string key, bool IsHighlighted = true)
        {
            switch (set)
            {
                case OptionItemInfo.KeySet.Main:
                    MainText.Text = key;
                    if (IsHighlighted)uiDynamics[0].SetTrigger("Highlighted");
                    break;
                case OptionItemInfo.KeySet.Sub:
                    SubText.Text = key;
                    if (IsHighlighted)uiDynamics[1].SetTrigger("Highlighted");
                    break;
                case OptionItemInfo.KeySet.Controller:
                    // Same icon-or-text resolution as in ShowHotKey.
                    KeyCode temCode = KeyCode.None;
                    foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
                    {
                        if (code.ToString() == key)
                        {
                            temCode = code;
                            break;
                        }
                    }
                    if (temCode != KeyCode.None) {
                        ControllerIcon.gameObject.SetActive(true);
                        ControllerText.gameObject.SetActive(false);
                        ControllerIcon.sprite = codeChange.GetJoyStickImage(temCode.ToString());
                    } else if (key == Key.LT.ToString()) {
                        ControllerIcon.gameObject.SetActive(true);
                        ControllerText.gameObject.SetActive(false);
                        ControllerIcon.sprite = codeChange.GetJoyStickImage(Key.LT);
                    } else if (key == Key.RT.ToString()) {
                        ControllerIcon.gameObject.SetActive(true);
                        ControllerText.gameObject.SetActive(false);
                        ControllerIcon.sprite = codeChange.GetJoyStickImage(Key.RT);
                    } else {
                        ControllerIcon.gameObject.SetActive(false);
                        ControllerText.gameObject.SetActive(true);
                        ControllerText.Text = key;
                    }
                    // IsHighlighted defaults to true; passing false updates only the text or icon.
                    if (IsHighlighted) uiDynamics[2].SetTrigger("Highlighted");
                    break;
            }
        }

        /// <summary>
        /// Resets all three bindings to Normal and reapplies the covers from the stored edit flags.
        /// </summary>
        public void SetNormalDynamic() {
            uiDynamics[0].SetTrigger("Normal");
            uiDynamics[1].SetTrigger("Normal");
            uiDynamics[2].SetTrigger("Normal");
            DisableCover[0].SetActive(!MainKeyCanEdit);
            DisableCover[1].SetActive(!SubKeyCanEdit);
            DisableCover[2].SetActive(!ControllerCanEdit);
        }

        public void HideHotKey()
        {
            Hide();
        }

        /// <summary>
        /// Clears the current selection before handing the selectable out, so the caller starts
        /// with nothing selected.
        /// </summary>
        public InputSelectable GetSelectable() {
            selectable.CurrentSelected = null;
            return selectable;
        }

    }
}
