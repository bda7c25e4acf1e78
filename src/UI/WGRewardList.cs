/*
 * Fills a fixed set of WGProps slots with battle drops in order, so slot i shows drop i. Slots
 * beyond the drop count are deactivated, and all of them are deactivated when the list is null.
 */
using Fenratro.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
	/// <summary>
	/// 戰鬥結果獎勵List
	/// </summary>
	public class WGRewardList : UIWidget
	{
		private const int baseWidth = 100;

		/// <summary>
		/// 領綸丹單位
		/// </summary>
		private const string money = "Money";
		
		/// <summary>
		/// 戰鬥結果獎勵清單
		/// </summary>
		public List<WGProps> PropsList;

		/// <summary>
		/// 設置獲得獎勵
		/// </summary>
		public void SetReward(List<BattleDropProp> list)
		{
			for (int i = 0; i < PropsList.Count; i++)
			{
				WGProps item = PropsList[i];
				// list不為null且目前產生的道具在目前Prop數量之內
				if (list != null && i < list.Count)
				{
					BattleDropProp reward = list[i];
					// 資訊道具
					if (reward.Id == money)
					{
						// Money uses the category icon for index 0 and a name from the string
						// table; e.g. a Money drop with Amount 250 shows 250 next to that name.
						Sprite sprite = Resource.Load<Sprite>(string.Format(
								GameConfig.PropsCategoryPath,
								0
						));
						string number = reward.Amount.ToString();
						string name = Data.Get<StringTable>("NurturanceProperty_Money").Text;
						item.SetProps(sprite, number, name);
					}
					// 戰利品
					else
					{
						Props props = Data.Get<Props>(reward.Id);
						// A drop whose ID has no Props entry leaves its slot unchanged.
						if (null != props)
						{
							Sprite sprite = Resource.Load<Sprite>(string.Format(
								GameConfig.PropsCategoryPath,
								(int)props.PropsCategory
							));
							string number = reward.Amount.ToString();
							string name = props.Name;
							item.SetProps(sprite, number, name);
						}
					}
				}
				// 沒有獎勵可以顯示
				else
				{
					item.gameObject.SetActive(false);
				}

			}
		}
	}
}
