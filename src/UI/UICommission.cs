/*
 * Commission screen form that forwards tab, row and button events to a CtrlCommission and draws
 * what the controller sends back. Show creates the controller once, has it reload its data, and
 * then turns on the first tab. That tab's callback drives UpdateCommission and, on a reset, loads
 * the first row's introduction. Hide undoes Show's input and state events and runs OnUIHide once.
 */
namespace Fenratro.UI {
	using Controller;
	using Data;
	using Manager;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using static UnityEngine.EventSystems.PointerEventData;

	public class UICommission : UIForm {
		[SerializeField]
		private WGTab tab = null;
		[SerializeField]
		private WGTabScroll commission = null;
		[SerializeField]
		private WGCommissionIntroduction commissionIntroduction = null;
		[SerializeField]
		private List<GameObject> TabNotices = null;
		[SerializeField]
		private GameObject Empty = null;
		[SerializeField]
		private TouchController TouchArea = null;
		[SerializeField]
		private WGKeyTip keyTip = null;

		private CtrlCommission controller;

		protected override void Awake() {
			TouchArea.OnMouseDown += OnMouseDown;
			base.Awake();
		}

		public override void Show() {
			if (controller == null) {
				// Created once and reused afterwards; its OnShow rebuilds the lists on every show.
				controller = new CtrlCommission(this);
			}

			keyTip.SetString(WGKeyTip.TipType.Facility);
			Game.FSM.SendEvent("UI");
			Input?.Push(this);
			base.Show();

			tab.Show();
			commission.Show();

			// The data must be loaded before tab.IsOn(0), because that callback reads the
			// controller's lists.
			controller.OnShow();
			SetInputSelectable(commission.Selectable);
			tab.IsOn(0);		// callback => OnTabBtnIsOn
		}

		public override void Hide() {
			tab.IsOn(1);
			commission.IsOn(1);
			commission.Hide();
			base.Hide();
			Game.FSM.SendEvent("UI_END");
			tab.Hide();
			Input?.Pop(this);
			// OnUIHide runs at most once per hide and is then cleared.
			OnUIHide?.Invoke();
			OnUIHide = null;
		}

		public void OnTabBtnIsOn(int index, bool isOn) {
			if (isOn) controller.UpdateCommission(index);
		}

		public void UpdateTabNotice(int index, bool isOn) {
			TabNotices[index].SetActive(isOn);
		}

		/// <summary>
		/// With zero entries the scroll is hidden, the introduction is blanked and Empty is shown.
		/// Otherwise isReset selects row 0, whose callback loads its introduction, and reExecute
		/// fires the scroll's current selection again.
		/// </summary>
		public void UpdateCommission(int dataCount, bool isReset, bool reExecute = true) {
			// 委任有沒有東西
			if (dataCount <= 0) {
				// 控件隱藏
				commission.gameObject.SetActive(false);
				// 資訊預設化
				// 更新委任控件
				CommissionIntroductionInfo commissionInfo = new CommissionIntroductionInfo();
				commissionIntroduction.UpdateWidget(commissionInfo);
				// 委任是空的，顯示其他事訊息
				Empty.SetActive(true);
			} else {
				Empty.SetActive(false);
				// 控件顯示
				commission.gameObject.SetActive(true);
				// 更新委任按鈕
				commission.UpdateWidget(dataCount, isReset);
				if (isReset) {
					commission.IsOn(0);     // callback => OnCommissionBtnIsOn
				}
				if (reExecute) {
					commission.ExecuteTabIsOn();
				}

			}
		}

		public void OnCommissionBtnUpdated(IScrollItme item) => controller.UpdateCommissionBtn(item);

		public void UpdateCommissionIntroduction(CommissionIntroductionInfo commissionIntroductionInfo) => commissionIntroduction.UpdateWidget(commissionIntroductionInfo);

		public void OnCommissionBtnIsOn(int index, bool isOn) {
			if (isOn) controller.UpdateIntroduction(index);
		}

		public void OnCommissionBtnPressed() => controller.ExecuteCommission();

		public void OpenConfirmWindow(string message) => this.UI.OpenMessageWindow(message, ConfirmWindow_OnResult);

		public void OpenConditionFailWindow(string message) => this.UI.OpenMessageWindow(message, null, true);

		private void ConfirmWindow_OnResult(bool result) {
			if (result) {
				// Clearing OnUIHide first means the Hide inside ConfirmCommission does not run
				// that callback.
				OnUIHide = null;
				controller.ConfirmCommission();
			}
		}

		public override void OnKeyDown(Key key) {
			keyTip.SetString(WGKeyTip.TipType.Facility);
			switch (key) {
				case Key.LT:
					if (!tab.isActiveAndEnabled) {
						break;
					}
					// LT stops at the first tab and RT at the last; otherwise the neighbouring tab
					// is turned on, so with the selection at position 1, LT calls IsOn(0).
					if (tab.Selectable.CurrentSelected == tab.Selectable.InputNavigations[0]) {
						return;
					}
					int nowIndex = tab.Selectable.InputNavigations.IndexOf(tab.Selectable.CurrentSelected);
					int tabCount = tab.Selectable.InputNavigations.Count;
					tab.IsOn(nowIndex - 1);
					break;
				case Key.RT:
					if (!tab.isActiveAndEnabled) {
						break;
					}
					tabCount = tab.Selectable.InputNavigations.Count;
					if (tab.Selectable.CurrentSelected == tab.Selectable.InputNavigations[tabCount - 1]) {
						return;
					}
					nowIndex = tab.Selectable.InputNavigations.IndexOf(tab.Selectable.CurrentSelected);
					tab.IsOn(nowIndex + 1);
					break;
				case Key.Cancel:
					Hide();
					break;
				default:
					base.OnKeyDown(key);
					break;
			}
		}

		private void OnMouseDown(float x, float y, InputButton btn) {
			// A right click on the touch area closes the screen, the same as Cancel.
			if (btn == InputButton.Right) {
				Hide();
			}
		}
	}
}
