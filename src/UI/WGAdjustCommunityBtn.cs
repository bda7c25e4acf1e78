/*
 * Extends the community button with a lock state read from an AdjustCommunityBtnInfo in
 * UpdateWidget. While the button is locked, it ignores clicks and submits, shows the lock marker,
 * tints the portrait with Color_Locked and hides the delete marker.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
	/// <summary>
	/// 調整角色角色社團按鈕
	/// </summary>
	public class WGAdjustCommunityBtn : WGCommunityBtn
	{
		/// <summary>
		/// 可選與否
		/// </summary>
		private bool _islock = false;
		/// <summary>
		/// Setting islock refreshes the lock visuals through OnLock each time, even when the value
		/// does not change.
		/// </summary>
		private bool islock
		{
            get { return _islock; }
            set 
			{
				_islock = value;
				OnLock(_islock);
			}
        }

		[SerializeField]
		protected GameObject deleteobj; // 退出社團標示

		[SerializeField]
		protected GameObject lockobj; // 無法加入的社團標示

		public Color Color_Locked;
		public Color Color_Normal;
		#region Overrides
		public override void OnPointerClick(PointerEventData eventData)
		{
			if (true == _islock) { // 鎖住時無法選取
				return; // do nothing
			}

			base.OnPointerClick(eventData);
		}
		public override void OnSubmit(BaseEventData eventData)
		{
			if (_islock) return;
			base.OnSubmit(eventData);
		}

		public override void UpdateWidget(params object[] obj)
		{
			if (obj != null)
			{
				AdjustCommunityBtnInfo info = obj[0] as AdjustCommunityBtnInfo;
				protrait.Sprite = info.Protrait;
				party.SetActive(info.IsParty);
				// An Index of -1 skips the selected-state refresh.
				if (Index != -1)
					OnNormal(info.IsSelected);
				
				islock = info.IsLock;

				// The delete marker shows only on an unlocked button whose info has IsParty set.
				if (islock) deleteobj.SetActive(false);
				else deleteobj.SetActive(info.IsParty);
				Show();
			}
			else
			{
				Hide();
			}
		}
		#endregion

		#region 公開函式 (OnLock, OnClick)

		/// <summary>
		/// 設定為無法選取
		/// </summary>
		public void OnLock(bool isLock)
		{
			lockobj.SetActive(isLock);
			if (isLock)
			{
				protrait.Color = Color_Locked;
			}
			else
			{
				protrait.Color = Color_Normal;
			}
		}

		/// <summary>
		/// 按鈕點按後
		/// </summary>
		public void OnClick()
		{
			@dynamic?.SetTrigger("Clicked");
		}
        #endregion
    }
}
