/*
 * Lets the player choose one of five elements, numbered 1 to 5, to replace a character's current
 * element. SetOriginElement must run first: it marks the current element by enabling its animator,
 * turns off navigation to it and stores the select and cancel callbacks. Hovering shows a text tip
 * and plays a hover trigger. Clicking plays a click trigger and locks key input.
 * CloseAttributeList then reports the choice and hides the list. The cancel key or the right mouse
 * button hides the list and calls the cancel callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    using Fenratro.Controller;
	using Fenratro.Data;

	public class UIAttributeList : UIForm
	{
		public UIDynamic UIDynamic;
		public InputSelectable InputSelectable;
		public WGAbilityInfo abilityInfo;

		/// <summary>
		/// Elements are numbered 1 to 5; entry n-1 of disableList and of InputNavigations belongs
		/// to element n.
		/// </summary>
		private int origin_element = 0;
		private int select_element = 0;
		private bool is_ui_animation = false;
		[SerializeField]
		private Animator UIAnimator;

		[SerializeField]
		private List<Animator> disableList;

		[SerializeField]
		private TouchController TouchArea;

		/// <summary>
		/// Callbacks stored by SetOriginElement and kept until its next call.
		/// </summary>
		private Action<int> OnElementSelect;
		private Action OnCancel;

        protected override void Awake()
        {
			TouchArea.OnMouseDown += OnMouseDown;

            base.Awake();
        }

		public override void Show()
		{
            base.Show();
            Input?.Push(this);
			// Clears the animation lock left by an earlier click so keys work again.
			is_ui_animation = false;
		}

		public override void Hide()
		{
			Input?.Pop(this);
			abilityInfo.Hide();
			base.Hide();

		}

		/// <summary> 設定原本角色元素的內容 </summary>
		public void SetOriginElement(int _element, Action<int> _callback, Action _oncancel)
		{
			origin_element = _element;

			foreach (var anim in disableList)
			{
				anim.enabled = false;
			}

			// Only the current element's animator runs; a value outside 1 to 5 leaves every
			// animator off.
			switch (origin_element)
			{
				case 1:
					disableList[0].enabled = true;
					break;
				case 2:
					disableList[1].enabled = true;
					break;
				case 3:
					disableList[2].enabled = true;
					break;
				case 4:
					disableList[3].enabled = true;
					break;
				case 5:
					disableList[4].enabled = true;
					break;
			}

			// Shifts to a zero-based index, so element 3 disables InputNavigations[2]; an element
			// of 0 gives -1 and the indexer throws.
			_element = _element - 1;

			InputSelectable.InputNavigations.ForEach(nav => nav.enabled = true);
			InputSelectable.InputNavigations[_element].enabled = false;


			SetInputSelectable(InputSelectable);
			InputSelectable.SetFirstSelected();

			OnElementSelect = _callback;
			OnCancel = _oncancel;
		}

		public void OnElementHover(int _element)
		{
			// Hovering over the current element does nothing.
			if (origin_element == _element) return;

			List<TipInfo> infos = new List<TipInfo>();
			string tipid = string.Empty;

			switch (_element)
			{
				case 1:
					tipid = "SecondaryInterface1208";
					UIDynamic.SetTrigger("GoldHover");
					break;
				case 2:
					tipid = "SecondaryInterface1209";
					UIDynamic.SetTrigger("TreeHover");
					break;
				case 3:
					tipid = "SecondaryInterface1210";
					UIDynamic.SetTrigger("WaterHover");
					break;
				case 4:
					tipid = "SecondaryInterface1211";
					UIDynamic.SetTrigger("FireHover");
					break;
				case 5:
					tipid = "SecondaryInterface1212";
					UIDynamic.SetTrigger("EarthHover");
					break;
			}

			// The tip is shown only when the string id resolves; the hover trigger has already
			// played either way.
			StringTable str = Game.Data.Get<StringTable>(tipid);
			if (str != null)
			{
				var context = abilityInfo.CreateTipInfo(WGTip.TipType.Context, str.Text, "");
				infos.Add(context);
				abilityInfo.ShowTip(infos);
			}
		}

		public void OnElementClick(int _element)
		{
			if (origin_element == _element) return;

			select_element = _element;

			int old_element = origin_element - 1;
			// Stops the old element's animator; origin_element must be 1 to 5 here, as set by
			// SetOriginElement.
			disableList[old_element].enabled = false;

			switch (_element)
			{
				case 1:
					UIDynamic.SetTrigger("GoldClick");
					break;
				case 2:
					UIDynamic.SetTrigger("TreeClick");
					break;
				case 3:
					UIDynamic.SetTrigger("WaterClick");
					break;
				case 4:
					UIDynamic.SetTrigger("FireClick");
					break;
				case 5:
					UIDynamic.SetTrigger("EarthClick");
					break;
			}

			// Blocks OnKeyDown until the list is shown again.
			is_ui_animation = true;
		}

		//UI的動畫控制 & 知道使用者選擇的那一個元素
		public void CloseAttributeList()
		{
			OnElementSelect?.Invoke(select_element);
			// The selection is reported before the list is hidden, and the hide waits on an await
			// of 0.1f.
			DelayHide();
		}

		public async void DelayHide()
		{
			await 0.1f;
			Hide();
		}

		public override void OnKeyDown(Key key)
		{
			if (is_ui_animation) return;

			var animInfo = UIAnimator.GetCurrentAnimatorStateInfo(0);
			// Input is also ignored while layer 0 of the animator is in the opening state.
			if (animInfo.IsName("Battle_Att_Choose_Open")) return;

			base.OnKeyDown(key);

			switch (key)
			{
				case Key.Cancel:
					Hide();
					OnCancel?.Invoke();
					break;
			}
		}

		private void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
		{
			if (btn == PointerEventData.InputButton.Right)
			{
				Hide();
				OnCancel?.Invoke();
			}
		}
	}
}
