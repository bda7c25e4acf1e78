/*
 * Runs the forge screen as a view over a CtrlForge controller, created on the first Show, and
 * displays what the controller pushes back: money, forge level markers, tab notices, the equipment
 * list and the equipment introduction. Tab and equipment selections reach the controller only when
 * a button turns on. Pressing an equipment icon starts a forge, and ConfirmForge runs only after
 * the confirmation window returns true. Show pushes the form on the input stack and sends UI to
 * the state machine, while Hide pops it, sends UI_END and fires OnUIHide once.
 */
using System;
using System.Collections.Generic;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Flow;
using Fenratro.Resource;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
	public class UIForge : UIForm
	{
		/// <summary>
		/// 擁有金錢
		/// </summary>
		[SerializeField]
		private WGText money;
		/// <summary>
		/// 鍛造場等級
		/// </summary>
		[SerializeField]
		private GameObject[] blacksmithLevel;
		/// <summary>
		/// 鑄造分頁標籤
		/// </summary>
		[SerializeField]
		private WGTab tab;
		/// <summary>
		/// 滾動項目清單
		/// </summary>
		[SerializeField]
		private WGTabScroll equip;
		/// <summary>
		/// 裝備介紹
		/// </summary>
		[SerializeField]
		private WGEquipIntroduction equipIntroduction;
		/// <summary>
		/// 動態物件
		/// </summary>
		[SerializeField]
		private UIDynamic stove;

		[SerializeField]
		private List<GameObject> TabNotices;
		/// <summary>
		/// 觸控區段
		/// </summary>
		[SerializeField]
		private TouchController TouchArea;
        [SerializeField]
		private WGKeyTip keyTip;

		private CtrlForge controller;

		#region Override
		/// <summary>
		/// Right clicks in the touch area close the form, and the equipment scroll's selectable
		/// becomes the form's input target once base setup has run.
		/// </summary>
		protected override void Awake()
		{
			TouchArea.OnMouseDown += OnMouseDown;
			base.Awake();
			SetInputSelectable(equip.Selectable);
		}

        public override void Show()
		{
			// The controller is built on first use so it exists before controller.OnShow below,
			// and later Shows reuse the same instance.
			if (controller == null)
			{
				controller = new CtrlForge(this);
			}
			keyTip.SetString(WGKeyTip.TipType.Facility);
			Game.FSM.SendEvent("UI");
			this.Input?.Push(this);
			base.Show ();
			tab.Show();
			controller.OnShow();
			// Tab 0 is selected last, so the first tab is active each time the form opens,
			// whichever tab was left on before.
			tab.IsOn(0);
			stove?.Play(GameConfig.Normal);
		}

        public override void Hide()
		{
			base.Hide ();
			Game.FSM.SendEvent("UI_END");
			this.Input?.Pop(this);
			OnUIHide?.Invoke();
            // Clearing OnUIHide after invoking it means a callback set by a caller runs for one
            // close only.
            OnUIHide = null;
		}

        public override void OnKeyDown(Key key)
		{
			keyTip.SetString(WGKeyTip.TipType.Facility);
			switch (key)
			{
				// LT and RT step one tab left or right among the tab's navigation entries and stop
				// at the ends instead of wrapping; e.g. with three tabs and the second selected,
				// LT selects index 0, and a further LT does nothing.
				case Key.LT:
					if (tab.isActiveAndEnabled)
					{
						if (tab.Selectable.CurrentSelected == tab.Selectable.InputNavigations[0])
							return;
						int indexlt = tab.Selectable.InputNavigations.IndexOf(tab.Selectable.CurrentSelected);
						int countlt = tab.Selectable.InputNavigations.Count;
						tab.IsOn(indexlt - 1);
						return;
					}
					break;
				case Key.RT:
					if (tab.isActiveAndEnabled)
					{
						int count = tab.Selectable.InputNavigations.Count;
						if (tab.Selectable.CurrentSelected == tab.Selectable.InputNavigations[count - 1])
							return;
						int index = tab.Selectable.InputNavigations.IndexOf(tab.Selectable.CurrentSelected);
						tab.IsOn(index + 1);
						return;
					}
					break;
				// Cancel closes the form and is not passed to the base handler.
				case Key.Cancel:
					Hide();
					return;
				default:
					break;
			}
			base.OnKeyDown(key);
		}
		#endregion

		#region 公開函式(更新金錢, 鍛造場等級, 隱藏Tab列表, 更新Tab狀態, 更新裝備介面, 更新Tab提醒, 更新Tab武器, 顯示裝鍛確認視窗, 裝鍛置技條件未滿足時顯示)
		/// <summary>
		/// 更新金錢
		/// </summary>
		public void UpdateMoney(string money) => this.money.Text = money;

		/// <summary>
		/// 更新鑄造場等級
		/// </summary>
		public void UpdateBlacksmithLevel(int level)
		{
			// The first level markers are activated and the rest deactivated; e.g. level 2 with
			// five markers shows indices 0 and 1, level 0 or below hides all, and a level above
			// the array length shows all.
			for (int i = 0; i < blacksmithLevel.Length; i++)
			{
				if (i < level)
				{
					blacksmithLevel[i].SetActive(true);
				}
				else
				{
					blacksmithLevel[i].SetActive(false);
				}
			}
		}

		/// <summary>
		/// 隱藏指定分頁標籤
		/// </summary>
		public void HideTabBtn(int index) => tab.HideTabBtn(index);

		/// <summary>
		/// 切換分頁
		/// </summary>
		public void OnTabBtnIsOn(int index, bool isOn)
		{
			if (isOn == true)
				controller.UpdateForge(index);
		}

		/// <summary>
		/// 更新武器
		/// </summary>
		public void UpdateEquip(int dataCount, bool isReset,bool reExecute = true)
		{
			// isReset puts the selection back on the first equipment entry, and reExecute re-runs
			// the action of whichever entry is on.
			equip.UpdateWidget(dataCount, isReset);

			if (isReset)
			{
				equip.IsOn(0);
			}

			if (reExecute)
			{
				equip.ExecuteTabIsOn();
			}
		}
		/// <summary>
		/// 根據裝備狀態顯示提示
		/// </summary>
		public void UpdateTabNotice(int index, bool isOn)
		{
			TabNotices[index].SetActive(isOn);
		}
		/// <summary>
		/// 更新武器按扭
		/// </summary>
		public void OnEquipBtnUpdated(IScrollItme item) => controller.UpdateEquipBtn(item);

		/// <summary>
		/// 更新裝備介紹
		/// </summary>
		public void UpdateEquipIntroduction(EquipIntroductionInfo equipIntroductionInfo) => equipIntroduction.UpdateWidget(equipIntroductionInfo);

		/// <summary>
		/// 裝備按扭被按下
		/// </summary>
		public void OnEquipBtnIsOn(int index, bool isOn)
		{
			if (isOn == true)
				controller.UpdateIntroduction(index);
		}

		/// <summary>
		/// 按下裝備圖像
		/// </summary>
		public void OnEquipBtnPressed() => controller.ExecuteForge();

		/// <summary>
		/// 顯示裝鍛確認視窗
		/// </summary>
		public void OpenConfirmWindow(string message) => UI.OpenMessageWindow(message, ConfirmWindow_OnResult, false);

		/// <summary>
		/// 裝鍛視窗物件
		/// </summary>
		private void ConfirmWindow_OnResult(bool result)
		{
			// Only a confirmed result forges, and the stove plays its pressed animation after the
			// controller has handled the forge.
			if (result == true)
			{
				controller.ConfirmForge();
				stove.Play(GameConfig.Pressed);
			}
		}

		/// <summary>
		/// 裝鍛置技條件未滿足時顯示
		/// </summary>
		public void OpenConditionFailWindow(string message) => UI.OpenMessageWindow(message, null, true);
        #endregion

        private void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
        {
			if (PointerEventData.InputButton.Right == btn)
				Hide();
		}
	}
}
