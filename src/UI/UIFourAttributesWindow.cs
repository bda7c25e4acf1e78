/*
 * Runs the window for spending points on a character's four attributes through a
 * CtrlFourAttributesWindow, created on the first Show. OpenWindow takes a character ID as its
 * first argument and has the controller load that character, and the controller writes values back
 * through the Update methods. Each add or less button changes one attribute once and sets the held
 * flag. FixedUpdate then repeats the controller's calculation every physics step once the hold
 * passes one second, until a release or unhighlight clears it. Confirm stores the result in the
 * controller before the base window handles the press.
 */
using Fenratro.Data;
using Fenratro.UI;
using UnityEngine;
using UnityEngine.UI;
using Fenratro.Flow;
using Fenratro.Controller;

namespace Fenratro.UI
{
	/// <summary>
	/// 調整角色四圍頁面
	/// </summary>
	public class UIFourAttributesWindow: UICommonWindow
	{
		[SerializeField]
		private WGFourAttributes fourAttributes;

		private CtrlFourAttributesWindow controller;

		private bool isDown = false;

		private float heldTime = 0f;

		public override void Show()
		{
			if (controller == null)
			{
				controller = new CtrlFourAttributesWindow(this);
			}
			base.Show();
		}
		
		public override void OpenWindow(params object[] obj)
		{
			base.OpenWindow(obj);
			// A first argument that is not a string gives a null ID, and calling with no arguments
			// makes obj[0] throw.
			string characterID = obj[0] as string;
			controller.SetFourAttributes(characterID);

		}

		/// <summary>
		/// 更新四圍列表
		/// </summary>
		public void UpdateFourAttributes(FourAttributesInfo info) => fourAttributes.UpdateWidget(info);

		/// <summary>
		/// 更新力量
		/// </summary>
		public void UpdateStr(string str,string point)
		{
			fourAttributes.UpdateStr(str);
		}

		/// <summary>
		/// 更新體力
		/// </summary>
		public void UpdateVit(string vit, string point)
		{
			fourAttributes.UpdateVit(vit);
		}

		/// <summary>
		/// 更新敏捷
		/// </summary>
		public void UpdateDex(string dex, string point)
		{
			fourAttributes.UpdateDex(dex);
		}

		/// <summary>
		/// 更新精神
		/// </summary>
		public void UpdateSpr(string spr,string point)
		{
			fourAttributes.UpdateSpr(spr);
		}

		/// <summary>
		/// 更新說明
		/// </summary>
		public void UpdateDescription(string descrtiption) => fourAttributes.UpdateDescription(descrtiption);

		public override void OnConfirmBtnPressed()
		{
			controller.SetFourAttributeResult();
			base.OnConfirmBtnPressed();
		}

		/// <summary>
		/// 更新力量說明
		/// </summary>
		public void OnStrHighlighted() => controller.SetStrDescription();

		/// <summary>
		/// 更新體力說明
		/// </summary>
		public void OnVitHighlighted() => controller.SetVitDescription();

		/// <summary>
		/// 更新敏捷說明
		/// </summary>
		public void OnDexHighlighted() => controller.SetDexDescription();

		/// <summary>
		/// 更新精神說明
		/// </summary>
		public void OnSprHighlighted() => controller.SetSprDescription();

		/// <summary>
		/// 物件取消高亮
		/// </summary>
		public void OnFourAttributesUnHighlighted()
		{
			// Leaving a highlighted entry also ends any hold, so auto-repeat does not go on for an
			// entry that is no longer highlighted.
			isDown = false;
			heldTime = 0f;
			fourAttributes.UpdateDescription(string.Empty);
		}

		/// <summary>
		/// 力量增加按鈕被按下
		/// </summary>
		public void OnStrAddBtnPressed()
		{
			isDown = true;
			controller.CalculateStr(true);
		}

		public void OnVitAddBtnPressed()
		{
			controller.CalculateVit(true);
			isDown = true;
		}

		public void OnDexAddBtnPressed()
		{
			controller.CalculateDex(true);
			isDown = true;
		}

		public void OnSprAddBtnPressed()
		{
			controller.CalculateSpr(true);
			isDown = true;
		}

		public void OnStrLessBtnPressed()
		{
			controller.CalculateStr(false);
			isDown = true;
		}

		public void OnVitLessBtnPressed()
		{
			controller.CalculateVit(false);
			isDown = true;
		}

		public void OnDexLessBtnPressed()
		{
			controller.CalculateDex(false);
			isDown = true;
		}

		public void OnSprLessBtnPressed()
		{
			controller.CalculateSpr(false);
			isDown = true;
		}

		public void OnFourAttributesReleased()
		{
			isDown = false;
			heldTime = 0f;
		}

		private void FixedUpdate()
		{
			if (isDown == true)
			{
				heldTime = heldTime + Time.fixedDeltaTime;

				// heldTime is summed from fixedDeltaTime; e.g. with a 0.02 s step, repetition
				// starts after about 50 steps (just over one second) and then calls
				// ExecuteCalculate on every step.
				if (heldTime > 1f)
				{
					controller.ExecuteCalculate();
				}
			}
		}

		public override void OnKeyDown(Key key)
		{
			switch (key)
			{
				// Submit goes to the window's selectable on key down before base handling, and its
				// key up clears the hold through OnFourAttributesReleased.
				case Key.Submit:
					Selectable.OnKeyDown(key);
					break;
				default:
					break;
			}
			base.OnKeyDown(key);
		}

		public override void OnKeyUp(Key key)
		{
			switch (key)
			{
				case Key.Submit:
					OnFourAttributesReleased();
					break;
				default:
					break;
			}
			base.OnKeyUp(key);
		}
	}
}
