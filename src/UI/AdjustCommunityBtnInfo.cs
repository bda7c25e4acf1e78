using UnityEngine;

namespace Fenratro.UI
{
	/// <summary>
	/// 強化頁角色社團按鈕資訊
	/// </summary>
	public class AdjustCommunityBtnInfo : CommunityInfo
	{
		/// <summary>
		/// 社團已否鎖住
		/// </summary>
		public bool     IsLock;
	}
}
