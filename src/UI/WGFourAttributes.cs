using Fenratro.Data;
using Fenratro.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
	/// <summary>
	/// 角色四圍介面
	/// </summary>
	public class WGFourAttributes : UIWidget
	{
		/// <summary>
		/// 力量值文字
		/// </summary>
		[SerializeField]
		private WGText str;

		/// <summary>
		/// 體力文字
		/// </summary>
		[SerializeField]
		private WGText vit;

		/// <summary>
		/// 敏捷值文字
		/// </summary>
		[SerializeField]
		private WGText dex;

		/// <summary>
		/// 精神值文字
		/// </summary>
		[SerializeField]
		private WGText spi;

		/// <summary>
		/// 點數的剩余量
		/// </summary>
		[SerializeField]
		private WGText point;

		/// <summary>
		/// 值描述文字
		/// </summary>
		[SerializeField]
		private WGAttrTip description;

		/// <summary>
		/// 編輯按扭
		/// </summary>
		[SerializeField]
		private UIDynamic editBtn;

		/// <summary>
		/// 更新四元介面
		/// </summary>
		public void UpdateWidget(FourAttributesInfo fourAttributesInfo)
        {
            // A null info hides the panel; otherwise all four values are written before it is
            // shown.
            if (fourAttributesInfo != null)
            {
				UpdateStr(fourAttributesInfo.Str);
				UpdateVit(fourAttributesInfo.Vit);
				UpdateDex(fourAttributesInfo.Dex);
				UpdateSpr(fourAttributesInfo.Spr);
				// The remaining points text is optional, so the panel can be used without it.
				if(point!=null)
				UpdatePoint(fourAttributesInfo.Point);
				Show();
			}
			else
            {
				Hide();
            }
        }

		/// <summary>
		/// 更新力量
		/// </summary>
		public void UpdateStr(string str) => this.str.Text = str;

		/// <summary>
		/// 更新體力
		/// </summary>
		public void UpdateVit(string vit) => this.vit.Text = vit;

		/// <summary>
		/// 更新敏捷
		/// </summary>
		public void UpdateDex(string dex) => this.dex.Text = dex;

		/// <summary>
		/// 更新精神
		/// </summary>
		public void UpdateSpr(string spr) => spi.Text = spr;

		/// <summary>
		/// 更新點數
		/// </summary>
		public void UpdatePoint(string point) => this.point.Text = point;

		/// <summary>
		/// 更新描述
		/// </summary>
		public void UpdateDescription(string description) => this.description.ShowTip(description);

		/// <summary>
		/// 隱藏說明
		/// </summary>
		public void HideDescription() => description.HideTip();

		/// <summary>
		/// 初始化編輯按扭為一般狀態
		/// </summary>
		public void InitializationEditBtn()
        {
			editBtn?.OnNormal();
        }
	}

	/// <summary>
	/// 四圍資訊
	/// </summary>
	public class FourAttributesInfo
	{
		public string Str;
		public string Dex;
		public string Vit;
		public string Spr;
		/// <summary>
		/// Values are kept as display strings; nothing here parses them.
		/// </summary>
		public string Point;
		public bool IsEdit;
	}
}
