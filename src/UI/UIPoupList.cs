/*
 * Drop-down picker. The button toggles a looping scroll list. Clicking an item closes the list,
 * relabels the button, and raises OnSelectChange only when the index differs from the current one.
 */
using System;
using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class UIPoupList : UIWidget
    {
		public Action<int> OnSelectChange;

		public UILoopScrollRect uiLoopScrollRect;

        public Button button;
        public Text text;

		public int SelectIndex { get; private set; }

        private void Start()
        {
            uiLoopScrollRect.gameObject.SetActive(false);
            button.onClick.AddListener(() =>
            {
                uiLoopScrollRect.gameObject.SetActive(!uiLoopScrollRect.gameObject.activeSelf);
            });
            uiLoopScrollRect.OnClickItem += OnClickItem;
            // SelectIndex is still 0 here, so this call only sets the label and raises no change
            // event.
            OnClickItem(0);
            this.SelectIndex = 0;
		}

        public void OnClickItem(int index)
        {
            SetPopupCell(index, null);
            uiLoopScrollRect.gameObject.SetActive(false);

            if(this.SelectIndex != index)
            {
                this.SelectIndex = index;
                this.OnSelectChange?.Invoke(this.SelectIndex);
            }
        }

        public virtual void SetPopupCell(int index,params object[] list)
        {
            // The base label is just the index, e.g. index 2 shows "Cell 2"; the extra arguments
            // are ignored here.
            string s = string.Format("Cell {0}", index);
            if (text != null)
            {
                text.text = s;
            }
        }

        private void Update()
        {

        }
    }
}
