/*
 * Dropdown with a text field that filters its options. dropList holds the full set of entries.
 * Each typed character rebuilds the options from the entries that contain the current text, and
 * filterList records that subset so a selected index can be mapped back to its string.
 * UpdateDropList replaces the full list and clears the filter. Init must run first, because it
 * creates both lists and attaches the input and dropdown listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGInputDropDown : WGDropDown
    {
        /// <summary>
        /// 資料說明
        /// </summary>
        public Text inputTitle;

        /// <summary>
        /// 輸入欄位
        /// </summary>
        public InputField input;

        /// <summary>
        /// 用於搜尋資料的欄位
        /// </summary>
        protected string filterText;

        /// <summary>
        /// 過濾列表
        /// </summary>
        protected List<string> filterList;

        /// <summary>
        /// Init without a controller, as the editors call it.
        /// </summary>
        public void Init() => Init(null);

        /// <summary>
        /// Each call adds another validate handler and value listener, so Init is meant to run once
        /// per widget.
        /// </summary>
        public override void Init(UIController controller)
        {
            drop.ClearOptions();
            dropList = new List<string>();
            filterList = new List<string>();

            input.onValidateInput += OnDataInput;
            drop.onValueChanged.AddListener((a) =>
            {
                OnDropValueChange(drop);
            });
        }

        /// <summary>
        /// 設定說明標題
        /// </summary>
        /// <param name="input"></param>
        /// <param name="drop"></param>
        public void SetTitle(string input = "", string drop = "")
        {
            inputTitle.text = input;
            dropTitle.Text = drop;
        }

        /// <summary>
        /// text is the field content before addedChar is added, so the filter uses text with
        /// addedChar inserted at charIndex.
        /// </summary>
        private char OnDataInput(string text, int charIndex, char addedChar)
        {
            // The filter is the field text with the new character placed at the caret. Example:
            // text "ab", charIndex 1 and 'x' give "axb".
            filterText = text.Insert(charIndex, addedChar.ToString());
            if (filterText.Length == 0)
            {
                filterList.Clear();
                UpdateDrop(dropList);
                return addedChar;
            }

            input.text = text;

            filterList.Clear();
            for (int i = 0; i < dropList.Count; i++)
            {
                // string.Contains is an ordinal, case-sensitive substring match.
                if (dropList[i].Contains(filterText))
                {
                    filterList.Add(dropList[i]);
                }
            }

            UpdateDrop(filterList);
            return addedChar;
        }

        public override void OnDropValueChange(Dropdown drop)
        {
            selectText = "";

            int selectIndex = drop.value;
            //關鍵字搜尋第一次後，選項列表會改變，需以關鍵字列表做為對照。
            if (filterList.Count > 0)
            {
                // Example: full list {"apple","grape","lemon"} with filter "ap" shows
                // {"apple","grape"}; value 1 maps to "grape", not "lemon".
                selectText = filterList[selectIndex];
            }
            else
            {
                selectText = dropList[selectIndex];
            }

            // The index passed on is the position in the shown list, which may differ from the
            // position in the full list.
            OnSelectValue?.Invoke(selectText, selectIndex);
        }

        private void UpdateDrop(List<string> list)
        {
            drop.ClearOptions();
            List<Dropdown.OptionData> optionList = new List<Dropdown.OptionData>();
            for (int i = 0; i < list.Count; i++)
            {
                optionList.Add(new Dropdown.OptionData(list[i]));
            }

            drop.AddOptions(optionList);
        }

        public override void UpdateDropList(List<string> res)
        {
            dropList.Clear();
            filterList.Clear();
            // An empty source still gets one blank entry, so dropList[0] and the dropdown's first
            // option always exist.
            if (res.Count == 0) dropList.Add("");
            else dropList.AddRange(res.ToArray());
            selectText = dropList[0];
            UpdateDrop(dropList);
        }
    }
}
