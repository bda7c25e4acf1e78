/*
 * Shows one battle unit's element icon, name, portrait, HP and MP bars and buffer icons.
 * UpdateInfo binds the widget to a unit and subscribes to its property changes, so an element
 * change swaps the icon; passing null hides the widget. The buffer hover handlers look up the
 * buffer under the pointer and show its tip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
	using Fenratro.Battle;
	using Fenratro.Data;
	using Fenratro.Manager;
	using Fenratro.Utility;

	public class WGBattleInfo : UIWidget
	{
		public Image Attribute;//角色所屬的五行
		public Text Name;//角色名字
		public Image Protrait;//角色頭貼
		public WGFilledMark HP;
		public WGFilledMark MP;
		public WGBufferGroup BufferGroup;

		[SerializeField]
		private WGAbilityInfo ability_info;

		private WuxiaUnit unit;

		/// <summary>
		/// Stays null until UpdateInfo binds a unit, so OnBufferHighlighed needs that call to have
		/// happened first.
		/// </summary>
		private List<BufferInfo> bufferInfos = null;

		/// <summary> 設定角色的戰鬥面板 </summary>
		/// <param name="_unit"> 欲顯示的角色 </param>
		public void UpdateInfo(WuxiaUnit _unit)
		{
			if (_unit == null)
			{
				Hide();
				return;
			}

			Show();

			// Removes the handler from the previous unit so its changes stop reaching this widget
			// and repeated calls do not stack handlers.
			if (unit != null)
			{
				unit.PropertyChange -= OnUnitPropertyChange;
			}

			unit = _unit;

			if (unit != null)
			{
				if (ability_info != null) ability_info.Hide();
				//綁定角色要傳回的事件：當屬性有變動的時候
				unit.PropertyChange += OnUnitPropertyChange;

				//更換立繪
				if (!_unit.ProtraitId.IsNullOrEmpty())
				{
					string protraitName = string.Format(GameConfig.HeadProtraitPath, _unit.ProtraitId);
					Sprite sprite = Resource.Load<Sprite>(protraitName);
					if (sprite)
					{
						Protrait.sprite = sprite;
						Protrait.color = new Color(1, 1, 1, 1);
					}
					else
					{
						// An alpha of 0 hides the portrait when the sprite is missing or the unit
						// has no portrait id.
						Protrait.color = new Color(1, 1, 1, 0);
					}
				}
				else
				{
					Protrait.color = new Color(1, 1, 1, 0);
				}

				Name.text = _unit.FullName;

				//更換該角色的屬性
				UpdateAttribute(unit.Element);

				//初始設定血量條
				HP.SetValue(_unit.HP, _unit.MaxHP);

				//初始設定內力條
				MP.SetValue(_unit.MP, _unit.MaxMP);

				//初始設定狀態列
				bufferInfos = unit.GetBuffers();
				BufferGroup.SetBuffer(bufferInfos);
			}
		}

		//當角色的屬性改變時
		private void OnUnitPropertyChange(BattleProperty prop, int value)
		{
			switch (prop)
			{
				case BattleProperty.HP:
					break;
				case BattleProperty.Max_HP:
					break;
				case BattleProperty.MP:
					break;
				case BattleProperty.Element:
					UpdateAttribute(value);
					break;
			}
		}

		//設定角色屬性
		private void UpdateAttribute(int _element)
		{
			if (Attribute)
			{
				string path = string.Format(GameConfig.ElementPath, _element);
				Sprite sprite = Resource.Load<Sprite>(path);
				Attribute.sprite = sprite;
			}
		}

		//當滑鼠移到Buffer的圖示時
		public void OnBufferHighlighed(int _idx)
		{
			if (_idx < bufferInfos.Count)
			{
				var icon = BufferGroup.GetBufferIcon(_idx);
				// Matches by the icon's buffer id rather than by position, so the tip follows the
				// icon that is shown.
				BufferInfo info = bufferInfos.Find(x => x.BufferId == icon.bufferid);
				if (info != null)
				{
					ability_info.SetUnit(unit);
					ability_info.ShowTip(info);
				}
			}
		}

		//當滑鼠移出Buffer的圖示時
		public void OnBufferUnHighlighed()
		{
			ability_info.Hide();
		}
	}
}
