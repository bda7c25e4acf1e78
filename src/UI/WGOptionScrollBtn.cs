/*
 * Runs one row of a settings list, shown as a slider, a drop-down, a group of option buttons or a
 * key binding editor. UpdateWidget reads an OptionItemInfo, shows the title and only the control
 * for the row's type, and hands that control the info's callbacks. It also picks which
 * InputSelectable the row exposes to navigation. OnSelected reports that selectable, the type and
 * the row to the info's OptionIsOn callback. OnPressed runs the press action wired up for slider
 * and drop-down rows.
 */
using System;
using System.Collections.Generic;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.Resource;
using Fenratro.UI;
using UnityEngine;

namespace Fenratro.UI
{
	public class WGOptionScrollBtn : WGTabBtn, IScrollItme
	{
		/// <summary>
		/// 設定項目類別
		/// </summary>
		public enum OptionType
		{
			Slider = 0,
			DropMenu = 1,
			Buttons = 2,
			KeySetting =3,
		}

        /// <summary>
        /// This starts as the row's own selectable, but button and key setting rows replace it with
        /// the selectable of the button group or the hot key editor.
        /// </summary>
        [SerializeField] private InputSelectable selectable;

        /// <summary>
        /// 項目標題文字(一般設定)
        /// </summary>
        [SerializeField] private WGText Title;
        /// <summary>
        /// 項目標題文字(按鍵設定)
        /// </summary>
        [SerializeField] private WGText HotKeyTitle;
        /// <summary>
        /// 主選單
        /// </summary>
        [SerializeField] private WGDropDown Dropdown;
        /// <summary>
        /// 項目按鈕群
        /// </summary>
        [SerializeField] private WGOptionSelections Selections;
        /// <summary>
        /// 滑桿
        /// </summary>
        [SerializeField] private WGSliderControl Slider;
        /// <summary>
        /// 快捷鍵設定
        /// </summary>
        [SerializeField] private WGOptionHotKey HotKey;

        /// <summary>
        /// 設定項目被選定
        /// </summary>
        private Action<InputSelectable, OptionType, WGOptionScrollBtn> Onselect;

		/// <summary>
		/// 目前設定項目類別
		/// </summary>
		private OptionType currentType;

		/// <summary>
		/// Press action for slider and drop-down rows, cleared for button and key setting rows.
		/// </summary>
		private Action OnPress;

		/// <summary>
		/// The row's own selectable, kept so that slider and drop-down rows can restore it.
		/// </summary>
		private InputSelectable rowSelectable;

		private Action setKeyBtnNormal;
		/// <summary>
		/// Only the first argument is read, and it should be an OptionItemInfo; the title and the
		/// control are chosen in two separate switches on the type.
		/// </summary>
		public void UpdateWidget(params object[] obj)
		{
			if (obj != null)
			{
				OptionItemInfo info = obj[0] as OptionItemInfo;
				// The row's own selectable is captured on the first update, before any case below
				// reassigns selectable, so a row updated later as a slider or drop-down can return
				// to it.
				if (rowSelectable == null)
					rowSelectable = selectable;
				OptionType mainType = info.Type;
				switch (mainType)
				{
					// Key setting rows use a separate title text filled by HotKeyName, while all
					// other types show OptionName directly.
					case OptionType.KeySetting:
						Title.gameObject.SetActive(false);
						HotKeyTitle.gameObject.SetActive(true);
						HotKeyTitle.Text = HotKeyName(info.OptionName);
						break;
					default:
						Title.gameObject.SetActive(true);
						HotKeyTitle.gameObject.SetActive(false);
						Title.Text = info.OptionName;
						break;
				}
				
				
				switch (info.Type)
				{
					case OptionType.Slider:
						Dropdown.HideDropdown();
						Selections.HideOptionBtns();
						Slider.ShowSlider(info);
                        OnPress = Slider.OnPressed;
						Slider.OnCancel = info.OnCancel;
                        Slider.OnPressed = info.Pressed;
						HotKey.HideHotKey();
                        // Slider rows navigate through the row's own selectable; after
                        // SetAllChildToInputNavigations(false), selection goes to its first
                        // navigation entry, so that list must not be empty.
                        selectable = rowSelectable;
                        selectable.SetAllChildToInputNavigations(false);
                        selectable.CurrentSelected = selectable.InputNavigations[0];
						break;
					case OptionType.DropMenu:
						Selections.HideOptionBtns();
						Slider.HideSlider();
						Dropdown.ShowDropdown(info);
						OnPress = Dropdown.OnPressed;
						// Drop-down rows get the same wiring as slider rows, with the cancel and
						// press handlers going to the drop-down.
						Dropdown.OnCancel = info.OnCancel;
                        Dropdown.OnPressed = info.Pressed;
						HotKey.HideHotKey();
                        selectable = rowSelectable;
                        selectable.SetAllChildToInputNavigations(false);
                        selectable.CurrentSelected = selectable.InputNavigations[0];
						break;
					case OptionType.Buttons:
						Dropdown.HideDropdown();
						Slider.HideSlider();
						OnPress = null;
						Selections.ShowOptionBtns(info);
						HotKey.HideHotKey();
						// Button rows hand navigation to the option group's selectable, so
						// OnSelected reports that selectable instead of the row's own.
						selectable = Selections.GetSelectable();
						break;
					case OptionType.KeySetting:
						HotKey.ShowHotKey(info);
						Dropdown.HideDropdown();
						Slider.HideSlider();
						OnPress = null;
						Selections.HideOptionBtns();
						// Key setting rows use the hot key editor's selectable and keep its
						// SetNormalDynamic for SetKeyBtnNormal.
						selectable = HotKey.GetSelectable();
						setKeyBtnNormal = HotKey.SetNormalDynamic;
						break;
					// Any other type value leaves the controls and the selectable as the previous
					// update set them, while currentType and Onselect still change.
					default:
						break;
				}
				currentType = info.Type;
				Onselect = info.OptionIsOn;
				Show();
			}
			else
			{
				// A null argument hides the row and leaves its callbacks in place.
				Hide();
			}
		}

		/// <summary>
		/// 設置左右鍵按鈕狀態起始
		/// </summary>
		public void SetKeyBtnNormal()
		{
			// Calls the reset captured by the last key setting update, so it must follow such an
			// update, because the delegate is assigned nowhere else.
			setKeyBtnNormal();
		}

		/// <summary>
		/// 設定項目直被子按鈕選定
		/// </summary>
		public void OnSelected()
		{
			// Reports the selectable chosen by the last UpdateWidget, which may belong to the row,
			// the button group or the hot key editor.
			Onselect?.Invoke(selectable, currentType, this);
		}

		public void SetKeyText(OptionItemInfo.KeySet set,string key,bool IsHighlighted = true)
		{
			// Ignored unless the last update set the key setting type.
			if (currentType != OptionType.KeySetting)
				return;
			HotKey.SetBtnText(set, key, IsHighlighted);
		}

		public void CancelSetting(OptionItemInfo.KeySet set)
		{
			// Unlike SetKeyText, this forwards to the hot key editor whatever the row's type.
			HotKey.CancelSetting(set);
		}

		/// <summary>
		/// 滑桿確認按下
		/// </summary>
		public void OnPressed()
        {
			// Does nothing on button and key setting rows, where OnPress is null.
			OnPress?.Invoke();
		}

		/// <summary>
		/// 快捷鍵名稱
		/// </summary>
		private string HotKeyName(string name)
        {
			// Maps an input name to its display text from the string table; a key that shares its
			// value with a stick, trigger or skill name has that name's title; axis group names,
			// d-pad, Home and unknown names get an empty title, and a missing table entry gives
			// null.
			switch (name)
            {
				case "LeftAxis":
					return "";
				case "Up":
				case "LeftAxisUp":
					return Data.Get<StringTable>("SecondaryInterface3102")?.Text;
				case "Down":
				case "LeftAxisDown":
					return Data.Get<StringTable>("SecondaryInterface3103")?.Text;
				case "Left":
				case "LeftAxisLeft":
					return Data.Get<StringTable>("SecondaryInterface3104")?.Text;
				case "Right":
				case "LeftAxisRight":
					return Data.Get<StringTable>("SecondaryInterface3105")?.Text;
				case "RightAxis":
					return "";
				case "PageUp":
				case "RightAxisUp":
					return Data.Get<StringTable>("SecondaryInterface3125")?.Text;
				case "PageDown":
				case "RightAxisDown":
					return Data.Get<StringTable>("SecondaryInterface3126")?.Text;
				case "Right2":
				case "RightAxisLeft":
					return Data.Get<StringTable>("SecondaryInterface3123")?.Text;
				case "Up2":
				case "RightAxisRight":
					return Data.Get<StringTable>("SecondaryInterface3124")?.Text;
				case "DPadUp":
					return "";
				case "DPadDown":
					return "";
				case "DPadLeft":
					return "";
				case "DPadRight":
					return "";
				case "X":
					return Data.Get<StringTable>("SecondaryInterface3109")?.Text;
				case "Y":
					return Data.Get<StringTable>("SecondaryInterface3108")?.Text;
				case "Submit":
					return Data.Get<StringTable>("SecondaryInterface3106")?.Text;
				case "Cancel":
					return Data.Get<StringTable>("SecondaryInterface3107")?.Text;
				case "Y2":
				case "LB":
					return Data.Get<StringTable>("SecondaryInterface3112")?.Text;
				case "X2":
				case "RB":
					return Data.Get<StringTable>("SecondaryInterface3113")?.Text;
				case "ZL":
				case "LT":
					return Data.Get<StringTable>("SecondaryInterface3110")?.Text;
				case "ZR":
				case "RT":
					return Data.Get<StringTable>("SecondaryInterface3111")?.Text;
				case "Menu":
					return Data.Get<StringTable>("SecondaryInterface3114")?.Text;
				case "Home":
					return "";
				case "First":
				case "Skill01":
					return Data.Get<StringTable>("SecondaryInterface3115")?.Text;
				case "Second":
				case "Skill02":
					return Data.Get<StringTable>("SecondaryInterface3116")?.Text;
				case "Third":
				case "Skill03":
					return Data.Get<StringTable>("SecondaryInterface3117")?.Text;
				case "Fourth":
				case "Skill04":
					return Data.Get<StringTable>("SecondaryInterface3118")?.Text;
				case "Fifth":
				case "SpecialSkill":
					return Data.Get<StringTable>("SecondaryInterface3119")?.Text;
				case "Sixth":
				case "SwitchEquip":
					return Data.Get<StringTable>("SecondaryInterface3120")?.Text;
				case "Function3":
				case "UsePotion":
					return Data.Get<StringTable>("SecondaryInterface3121")?.Text;
				case "Function4":
				case "Rest":
					return Data.Get<StringTable>("SecondaryInterface3122")?.Text;
				default:
					return "";
					
            }
        }
	}

	/// <summary>
	/// Settings bag for one row, filled in by the caller; its defaults give a Buttons row with two
	/// buttons, empty texts, and the first entry and first button selected.
	/// </summary>
	public class OptionItemInfo
	{
		/// <summary>
		/// 按鍵設定類別
		/// </summary>
		public enum KeySet
        {
			/// <summary>
			/// Names which of the three bindings a key row edits; MainKey, SubKey and ControllerKey
			/// hold the matching names.
			/// </summary>
			Main = 0,
			Sub = 1,
			Controller = 2,
        }

		/// <summary>
		/// 設定項目類別
		/// </summary>
		public WGOptionScrollBtn.OptionType Type = WGOptionScrollBtn.OptionType.Buttons;
		/// <summary>
		/// 項目名稱
		/// </summary>
		public string OptionName = string.Empty;
		/// <summary>
		/// 按鈕左鍵文字
		/// </summary>
		public string LeftText = string.Empty;
		/// <summary>
		/// 按鈕右鍵文字
		/// </summary>
		public string RightText = string.Empty;
		/// <summary>
		/// 指示圖捷徑
		/// </summary>
		public string MarkIcon = string.Empty;
		/// <summary>
		/// 滑桿初始數值
		/// </summary>
		public float SliderValue = 0f;
		/// <summary>
		/// 滑桿被調動
		/// </summary>
		public Action<float> SlideEvent;
		/// <summary>
		/// 取消此項調整
		/// </summary>
		public Action<Key> OnCancel;
		/// <summary>
		/// 選項列表
		/// </summary>
		public List<string> DropList = new List<string>();
		/// <summary>
		/// 選項被選定事件
		/// </summary>
		public Action<string, int> DropEvent;
		/// <summary>
		/// 按鍵列表開啟/隱藏事件
		/// </summary>
		public Action<bool,WGDropDown> DropDown;
		/// <summary>
		/// 當前選項
		/// </summary>
		public int CurrentIndex = 0;
		/// <summary>
		/// 按鈕按下事件
		/// </summary>
		public Action<int, bool> PressedEvent;
		/// <summary>
		/// 按鈕數量
		/// </summary>
		public WGOptionSelections.BtnsCountType BtnsType = WGOptionSelections.BtnsCountType.Two;
		public string Btn1Text = string.Empty;
		public string Btn2Text=string.Empty;
		public string Btn3Text=string.Empty;
		/// <summary>
		/// 當前按鈕
		/// </summary>
		public int CurrentBtn = 0;
		/// <summary>
		/// 按鍵設定名稱
		/// </summary>
		public string MainKey;
		public string SubKey;
		public string ControllerKey;
		/// <summary>
		/// 按鍵設定事件
		/// </summary>
		public Action<string, KeySet> KeySetEvent;
		/// <summary>
		/// 設定項目是否可選
		/// </summary>
		public bool ControllerCanEdit = true;
		/// <summary>
		/// Edit flags for each binding, next to ControllerCanEdit; all are true by default.
		/// </summary>
		public bool MainKeyCanEdit = true;
		public bool SubKeyCanEdit = true;
		/// <summary>
		/// 設定項目選定觸發按鈕默認UI
		/// </summary>
		public Action<InputSelectable, WGOptionScrollBtn.OptionType, WGOptionScrollBtn> OptionIsOn;
		/// <summary>
		/// 滑桿確認按下
		/// </summary>
		public Action Pressed;
	}
}
