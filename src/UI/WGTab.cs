/*
 * Groups the WGTabBtn children found at Awake, inactive ones included, and gives each button this
 * group and its list index. NotifyToggleOn turns every button but the given one off. IsOn(index)
 * switches a button on and makes it the first selected navigation. Show and Hide cascade to all
 * buttons, with Hide also turning them off. ExecuteTabIsOn runs the first button that is on.
 */
using System.Collections.Generic;
using System.Linq;
using Fenratro.Controller;
using Fenratro.UI;
using UnityEngine;

namespace Fenratro.UI
{
	/// <summary>
	/// 分頁標籤群組
	/// </summary>
	public class WGTab : UIWidget
	{
		private InputSelectable selectable;

		public InputSelectable Selectable
		{
			get
			{
				// The InputSelectable on the same object is fetched on first use and then cached.
				if (selectable == null)
				{
					selectable = GetComponent<InputSelectable>();
				}
				return selectable;
			}
		}

		protected List<WGTabBtn> tabBtns = new List<WGTabBtn>();

		protected override void Awake()
		{
			tabBtns = GetComponentsInChildren<WGTabBtn>(true).ToList();

			for (var i = 0; i < tabBtns.Count; i++)
			{
				tabBtns[i].Tab = this;
				tabBtns[i].Index = i;
			}
		}

		protected override void Start()
		{
			for (var i = 0; i < tabBtns.Count; i++)
			{
				// Indexes are assigned again at Start, following the list order from Awake.
				tabBtns[i].Index = i;
			}
		}

		public override void Show()
		{
			for (var i = 0; i < tabBtns.Count; i++)
			{
				tabBtns[i].Show();
			}
			base.Show();	
		}

		public override void Hide()
		{
			for (var i = 0; i < tabBtns.Count; i++)
			{
				tabBtns[i].Hide();
				tabBtns[i].IsOn = false;
			}
			base.Hide();
		}

		private void ValidateToggleIsInGroup(WGTabBtn tabBtn)
		{
			// A button from another group throws ArgumentException naming both objects.
			if (tabBtn == null || !tabBtns.Contains(tabBtn))
				throw new System.ArgumentException(string.Format("{0}不屬於{1}", tabBtn.gameObject.name, gameObject.name));
		}

        /// <summary>
        /// 更新分頁按鈕狀態
        /// </summary>
        public void NotifyToggleOn(WGTabBtn toggle)
		{
			ValidateToggleIsInGroup(toggle);
			for (var i = 0; i < tabBtns.Count; i++)
			{
				if (tabBtns[i] == toggle)
				{
                    continue;
                }
                tabBtns[i].IsOn = false;
            }
		}

		/// <summary>
		/// 觸發分頁切換
		/// </summary>
		public void IsOn(int index)
		{
			// A button that is already on is turned off first, so the turn-on below always goes
			// from off to on, even for the tab already selected.
			if (tabBtns[index].IsOn)
			{
				tabBtns[index].IsOn = false;
			}
			tabBtns[index].IsOn = true;
			Selectable.SetFirstSelected(tabBtns[index].Navigation);
		}

		/// <summary>
		/// 執行分頁切換
		/// </summary>
		public void ExecuteTabIsOn()
		{
			for (var i = 0; i < tabBtns.Count; i++)
			{
				var btn = tabBtns[i];
				if (btn.IsOn == true)
				{
					btn.Execute();
					return;
				}
			}
		}

		/// <summary>
		/// 隱藏分頁按鈕
		/// </summary>
		public void HideTabBtn(int index) => tabBtns[index].Hide();
    }
}
