/*
 * Drop-down with a text filter and a confirm button. Init creates empty lists and wires input
 * validation, drop-down changes and the button. Typing narrows dropList into filterList and
 * rebuilds the options. A selection reads from whichever list is shown, and the button raises
 * OnSelectValue with that text and index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGCheckInputDropDown : WGInputDropDown
    {
        public Button Use;

        public int selectIdx;


        /// <summary>
        /// Creates new lists, so anything held before Init is dropped.
        /// </summary>
        public override void Init(UIController controller)
        {
            dropList = new System.Collections.Generic.List<string>();
            filterList = new System.Collections.Generic.List<string>();

            input.onValidateInput += OnDataInput;
            drop.onValueChanged.AddListener((int a) => { OnDropValueChange(drop); });
            Use.onClick.AddListener(() => { OnUseClick(); });
        }

        public void SetBtnName(string name)
        {
            Text t = Use.GetComponentInChildren<Text>();
            t.text = name;
        }

        private char OnDataInput(string text, int charIndex, char addedChar)
        {
            filterText = text;
            // Empty text clears the filter and shows the full list again.
            if (text.Length == 0)
            {
                filterList.Clear();
                UpdateDrop(dropList);
                return addedChar;
            }
            else
            {
                input.text = filterText;
                filterList.Clear();

                for (int i = 0; i < dropList.Count; i++)
                {
                    // Contains is case-sensitive and ordinal: "ab" matches "cab" but not "AB".
                    if (dropList[i].Contains(text))
                    {
                        filterList.Add(dropList[i]);
                    }
                }
                UpdateDrop(filterList);

                return addedChar;
            }
        }

        public override void OnDropValueChange(Dropdown drop)
        {
            selectText = "";
            selectIdx = drop.value;
            // The index refers to the list last put into the drop-down: filter ["b","c"] with
            // value 1 selects "c".
            if (filterList.Count > 0)
            {
                selectText = filterList[selectIdx];
            }
            else
            {
                selectText = dropList[selectIdx];
            }
        }

        private void UpdateDrop(System.Collections.Generic.List<string> list)
        {
            drop.ClearOptions();
            System.Collections.Generic.List<Dropdown.OptionData> op = new System.Collections.Generic.List<Dropdown.OptionData>();

            for (int i = 0; i < list.Count; i++)
            {
                op.Add(new Dropdown.OptionData(list[i]));
            }

            drop.AddOptions(op);
        }

        public void OnUseClick()
        {
            // selectIdx is a position in the shown list, which differs from dropList while a
            // filter is active.
            OnSelectValue?.Invoke(selectText, selectIdx);
        }
    }
}
