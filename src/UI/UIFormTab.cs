/*
 * Base form for a tabbed screen. Show pushes the form onto input, blurs the camera, sends "UI" to
 * the state machine and shows the tab bar, and Hide undoes these steps in reverse order. Selecting
 * a tab makes ctrlFormTab show the matching page, and the trigger buttons move the tab selection
 * left or right. Other input goes to ctrlFormTab, which is protected and is not assigned here, so
 * a derived form must set it.
 */
using UnityEngine;

namespace Fenratro.UI
{
	using DG.Tweening;
	using Fenratro.Controller;
	using Fenratro.Manager;
	using Utility;

	public class UIFormTab : UIForm
	{
		[SerializeField]
		protected WGTab tab;

		protected CtrlFormTab ctrlFormTab;

		public override void Show()
		{
			Input?.Push(this);
			Game.MainCamera.Blur(false, 0.5f);
			Game.FSM.SendEvent("UI");

			base.Show();

			tab.Show();
		}

		public override void Hide()
		{
			tab.Hide();
			ctrlFormTab.HideForm();
			base.Hide();
			Game.MainCamera.Blur(true, 0.1f);
			Game.FSM.SendEvent("UI_END");
			Input?.Pop(this);
		}

		public void OpenForm(int index)
		{
			tab.IsOn(index);
		}

		public void OnTabBtnIsOn(int index, bool isOn)
		{
			// Only the tab being switched on shows a page; the switch-off call is ignored.
			if (isOn) ctrlFormTab.ShowForm(index);
		}

		//當鍵盤輸入事件有按下按鍵
		public override void OnKeyDown(Key key)
		{
			switch (key)
			{
				case Key.LT://搖桿左扣
					tab.Selectable.CurrentSelected = tab.Selectable.FindNavigation(Direction.Left);
					break;
				case Key.RT://搖桿右扣
					tab.Selectable.CurrentSelected = tab.Selectable.FindNavigation(Direction.Right);
					break;
				case Key.Cancel:
					Hide();
					break;
				default:
					ctrlFormTab?.OnKeyDown(key);
					break;
			}
		}

		public override void OnKeyUp(Key key) => ctrlFormTab.OnKeyUp(key);
		public override void OnKeyHeld(Key key) => ctrlFormTab.OnKeyHeld(key);
		public override void OnRightAxisMove(Vector2 axis) => ctrlFormTab.OnRightAxisMove(axis);
		public override void OnLeftAxisMove(Vector2 axis) => ctrlFormTab.OnLeftAxisMove(axis);
		public override void OnDPadAxisMove(Vector2 axis) => ctrlFormTab.OnDPadAxisMove(axis);
		public override void OnThirdAxisMove(float axis) => ctrlFormTab.OnThirdAxisMove(axis);
		public void UpdateView(object sender, string name)
		{
		}
	}
}
