/*
 * Shows a battle outcome: SetResult writes one caption for Win and another for every other result,
 * and a click on the form invokes OnClick if one is set.
 */
using System;
using Fenratro.Data;
using Fenratro.Flow.Parser;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;


namespace Fenratro.UI
{
	public class UIBattleResult : UIForm, IPointerClickHandler
	{
		public Action OnClick;

		public Text Text;

		public void SetResult(WinLoseType type)
		{
			if (type == WinLoseType.Win)
			{
				Text.text = "戰鬥勝利";
			}
			else
			{
				Text.text = "戰鬥失敗";
			}
		}


		public void OnPointerClick(PointerEventData eventData)
		{
			OnClick?.Invoke();
		}
	}
}
