/*
 * Runs the character home screen. A CtrlHome controller, created on the first Show with the child
 * form types, changes characters and pushes money, community buttons, basic info, properties, four
 * attributes and overview text into the widgets. Turning a community button on passes its index to
 * the controller, and NotifyCharacterChanged relays a change to OnCharacterChanged subscribers.
 * Show hides the resident UI. Hide hides every panel and the tab, reopens resident UI according to
 * the current state machine state, then fires OnUIHide once.
 */
using System;
using Fenratro.Controller;
using Fenratro.Flow;
using Fenratro.Manager;
using Fenratro.Resource;
using UnityEngine;
using UnityEngine.EventSystems;


namespace Fenratro.UI
{
	/// <summary>
	/// 角色個人資訊頁面
	/// </summary>
	public class UIHome : UIFormTab
	{
		public event Action<CharacterMapping> OnCharacterChanged;

		/// <summary>
		/// 所擁有金錢數
		/// </summary>
		[SerializeField]
		private WGText money;

		/// <summary>
		/// 角色社團
		/// </summary>
		[SerializeField]
		private WGTabScroll community;

		/// <summary>
		/// 基本資訊
		/// </summary>
		[SerializeField]
		private WGBasicInfo basicInfo;

		/// <summary>
		/// 角色屬性
		/// </summary>
		[SerializeField]
		private WGCharacterProperty property;

		/// <summary>
		/// 四圍屬性
		/// </summary>
		[SerializeField]
		private WGFourAttributes fourAttributes;

		/// <summary>
		/// 角色綜合資訊敘述
		/// </summary>
		[SerializeField]
		private WGOverview overview;

		/// <summary>
		/// 觸控區段
		/// </summary>
		[SerializeField]
		private TouchController TouchArea;


        [SerializeField]
        private WGKeyTip keyTip;

        protected CtrlHome controller
		{
			// The controller is stored in the base class field ctrlFormTab; reading it gives null when
			// that field holds a different type.
			get { return ctrlFormTab as CtrlHome; }
			set { ctrlFormTab = value; }
		}

		#region Overrides
		protected override void Awake()
		{
			TouchArea.OnMouseDown += OnMouseDown;
			base.Awake();
		}

        public override void Show()
		{
			if (controller == null)
			{
				// The child page types go to CtrlHome in exactly this order.
				Type[] children = new Type[]
				{
					typeof(UIStatus),
					typeof(UIMartialArts),
					typeof(UIEquip),
					typeof(UIMedicine),
					typeof(UIInventory),		
				};
				controller = new CtrlHome(this, children);
			}
			keyTip.SetString(WGKeyTip.TipType.Home);
			// With a null UI, the resident UI is left as it is.
			UI?.HideResidentUI();
			
			base.Show ();
			controller.OnShow();
		}

        public override void Hide()
		{
			// Every panel and the tab are hidden before base.Hide and before the resident UI is
			// reopened below.
			HideCommunity();
			HideBasicInfo();
			HideOverview();
			HideProperty();
			HideFourAttributes();
			tab.Hide();
			base.Hide();

			// Resident UI is reopened only in the InNurturance and InGame states, and the team
			// member UI is added only in InGame; with any other state, or no enabled state,
			// nothing is reopened.
			if (Game.FSM.enabledState != null)
			{
				if (Game.FSM.enabledState.stateName == "InNurturance")
					UI.OpenResidentUI();
				else if (Game.FSM.enabledState.stateName == "InGame")
				{
					UI.OpenResidentUI();
					UI.OpenTeamMemeberUI();
				}
			}
			OnUIHide?.Invoke();
			OnUIHide = null;
		}
		#endregion

		#region 公開函式

		#region 更新金錢, 更新武器按扭, 隱藏角色社團

		/// <summary>
		/// 更新金錢
		/// </summary>
		public void UpdateMoney(string money) => this.money.Text = money;

		/// <summary>
		/// 更新社團
		/// </summary>
		public void UpdateCommunity(int dataCount) => community.UpdateWidget(dataCount, false);

		/// <summary>
		/// 更新社團
		/// </summary>
		public void OnCommunityBtnUpdated(IScrollItme item) => controller.UpdateCommunityBtn(item);

		/// <summary>
		/// 隱藏社團
		/// </summary>
		public void HideCommunity() => community.Hide();
        #endregion

        #region 更新基本資訊及隐藏,隱藏綜合資訊
        /// <summary>
        /// 更新基本資訊
        /// </summary>
        public void UpdateBasicInfo(BasicInfo info) => basicInfo.UpdateWidget(info);

		/// <summary>
		/// 更新基本資訊及隐藏
		/// </summary>
		public void HideBasicInfo() => basicInfo.Hide();

        /// <summary>
        /// 更新綜合資訊
        /// </summary>
        public void UpdateOverview(string id) => overview.UpdateWidget(id);

		/// <summary>
		/// 隱藏綜合資訊
		/// </summary>
		public void HideOverview() => overview.Hide();
        #endregion

        #region 更新角色屬性, 更新&隱藏四圍視窗
        /// <summary>
        /// 更新角色屬性
        /// </summary>
        public void UpdateCharacterProperty() => controller.UpdateCharacterProperty(true);

		/// <summary>
		/// 更新角色屬性
		/// </summary>
		public void UpdateProperty(PropertyInfo propertyInfo) => property.UpdateWidget(propertyInfo);

		/// <summary>
		/// 隱藏角色屬性
		/// </summary>
		public void HideProperty() => property.Hide();

		/// <summary>
		/// 更新四圍屬性
		/// </summary>
		public void UpdateFourAttributes(FourAttributesInfo fourAttributesInfo) => fourAttributes.UpdateWidget(fourAttributesInfo);

		/// <summary>
		/// 隱藏四圍窗口
		/// </summary>
		public void HideFourAttributes() => fourAttributes.Hide();

		/// <summary>
		/// 四圍編輯按鈕被按下
		/// </summary>
		public void OnFourAttributesEditBtnPressed() => controller.OpenFourAttributesWindow();
        #endregion

        /// <summary>
		/// 通知角色切換
		/// </summary>
		public void NotifyCharacterChanged(CharacterMapping mapping)
		{
			OnCharacterChanged?.Invoke(mapping);
		}
		#endregion

		#region 事件處理器

		/// <summary>
		/// 預設選擇角色
		/// </summary>
		public void SelectCharacter(int index) => community.IsOn(index);
		
		/// <summary>
		/// 更新角色基本及進階信息
		/// </summary>
		public void OnCommunityBtnIsOn(int index, bool isOn)
		{
			// A call with isOn false is ignored, so only the button that turns on changes the
			// character.
			if (isOn == true)
				controller.ChangeCharacter(index);
		}
		#endregion

		public override void OnKeyDown(Key key)
		{
			// The key tip is reset to the home set on every key press, before the key is handled.
			keyTip.SetString(WGKeyTip.TipType.Home);
			switch (key)
			{
				// LB and RB move the community selection to the left or right neighbour found by
				// the selectable's navigation and consume the key; when the list is inactive, the
				// key falls through to the base handler.
				case Key.LB:
					if (community.isActiveAndEnabled)
					{
						community.Selectable.CurrentSelected = community.Selectable.FindNavigation(Direction.Left);
						return;
					}
					break;
				case Key.RB:
					if (community.isActiveAndEnabled)
					{
						community.Selectable.CurrentSelected = community.Selectable.FindNavigation(Direction.Right);
						return;
					}
					break;
				// Y closes the screen and is not passed on.
				case Key.Y:
					Hide();
					return;
				default:
					break;
			}
			base.OnKeyDown(key);
		}
        private void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
        {
			// Only the right mouse button closes the screen.
			if (PointerEventData.InputButton.Right == btn)
				Hide();
		}
    }
}
