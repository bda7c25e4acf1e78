/*
 * Shows a two- or three-button option group from OptionItemInfo. It fills the labels, replaces the
 * listeners so each button reports its fixed index and on-state to PressedEvent, turns on
 * CurrentBtn and points the group's input navigation at that button. The active InputSelectable is
 * kept for GetSelectable.
 */
using Fenratro.Controller;
using System.Collections.Generic;
using UnityEngine;


namespace Fenratro.UI
{
    public class WGOptionSelections : UIWidget
    {
        public enum BtnsCountType
        {
            Two = 0,
            Three = 1
        }

        [SerializeField]
        private WGTab TwoBtns = null;
        [SerializeField]
        private WGTab ThreeBtns = null;

        [SerializeField]
        private List<WGText> TwoBtnsString = null;
        [SerializeField]
        private List<WGText> ThreeBtnsString = null;

        [SerializeField]
        private List<WGTabBtn> TwoBtnsEvent = null;
        [SerializeField]
        private List<WGTabBtn> ThreeBtnsEvent = null;

        [SerializeField]
        private InputSelectable twoSelectable = null;
        [SerializeField]
        private InputSelectable threeSelectable = null;

        private InputSelectable selectable;


        public void ShowOptionBtns(OptionItemInfo data)
        {
            Show();
            // Any value other than Two takes the three-button layout.
            if (data.BtnsType == BtnsCountType.Two)
            {
                TwoBtns.gameObject.SetActive(true);
                ThreeBtns.gameObject.SetActive(false);

                TwoBtnsString[0].Text = data.Btn1Text;
                TwoBtnsString[1].Text = data.Btn2Text;
                // Listeners are cleared first so repeated calls do not stack handlers that still
                // hold older data.
                TwoBtnsEvent[0].OnIsOnChanged.RemoveAllListeners();
                // The handler ignores its arguments and reports the fixed index with that button's
                // current IsOn.
                TwoBtnsEvent[0].OnIsOnChanged.AddListener((int a, bool b) => { data.PressedEvent.Invoke(0, TwoBtnsEvent[0].IsOn); });
                TwoBtnsEvent[1].OnIsOnChanged.RemoveAllListeners();
                TwoBtnsEvent[1].OnIsOnChanged.AddListener((int a, bool b) => { data.PressedEvent.Invoke(1, TwoBtnsEvent[1].IsOn); });

                TwoBtns.IsOn(data.CurrentBtn);

                // CurrentBtn indexes InputNavigations, so it must be 0..1 here and 0..2 for three
                // buttons.
                twoSelectable.CurrentSelected = twoSelectable.InputNavigations[data.CurrentBtn];
                // Remembers the active group; GetSelectable returns null until the first
                // ShowOptionBtns.
                selectable = twoSelectable;

                TwoBtns.Show();
            }
            else
            {
                TwoBtns.gameObject.SetActive(false);
                ThreeBtns.gameObject.SetActive(true);

                ThreeBtnsString[0].Text = data.Btn1Text;
                ThreeBtnsString[1].Text = data.Btn2Text;
                ThreeBtnsString[2].Text = data.Btn3Text;
                ThreeBtnsEvent[0].OnIsOnChanged.RemoveAllListeners();
                ThreeBtnsEvent[0].OnIsOnChanged.AddListener((int a, bool b) => { data.PressedEvent.Invoke(0, ThreeBtnsEvent[0].IsOn); });
                ThreeBtnsEvent[1].OnIsOnChanged.RemoveAllListeners();
                ThreeBtnsEvent[1].OnIsOnChanged.AddListener((int a, bool b) => { data.PressedEvent.Invoke(1, ThreeBtnsEvent[1].IsOn); });
                ThreeBtnsEvent[2].OnIsOnChanged.RemoveAllListeners();
                ThreeBtnsEvent[2].OnIsOnChanged.AddListener((int a, bool b) => { data.PressedEvent.Invoke(2, ThreeBtnsEvent[2].IsOn); });

                ThreeBtns.IsOn(data.CurrentBtn);

                threeSelectable.CurrentSelected = threeSelectable.InputNavigations[data.CurrentBtn];
                selectable = threeSelectable;

                ThreeBtns.Show();
            }
        }

        /// <summary>
        /// 获取已选择的Toggle
        /// </summary>
        /// <returns></returns>
        public InputSelectable GetSelectable() { return selectable; }

        public void HideOptionBtns() { Hide(); }
    }
}
