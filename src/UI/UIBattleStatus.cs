/*
 * Fills a battle status panel for one unit and lets the player browse it for tooltips. UpdateView
 * copies portrait, element, name, nickname, stats, rate modifiers, buffs, skills and equipment
 * icons from the unit. It keeps the unit and its buff list for the highlight handlers, which show
 * or hide Battle_Status_Tip. Focus moves between three selectable groups: equipment, skills and
 * buffs. SwitchInput keeps one group registered at a time, and OnKeyDown moves between groups at
 * their edges. Right-click, Y or Cancel hide the form and pop it from input.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Fenratro;
using Fenratro.Data;
using Fenratro.Controller;
using Fenratro.Battle;
using Fenratro.Global;
using Fenratro.Flow;
using Fenratro.Utility;

namespace Fenratro.UI
{
	public class UIBattleStatus : UIForm
	{
		#region Inspector

		/// <summary>
		/// 大頭貼
		/// </summary>
		public WGImage Protrait;

		/// <summary>
		/// 屬性圖片
		/// </summary>
		public WGImage Element;

		/// <summary>
		/// 姓名，名字
		/// </summary>
		public WGText Name;

		/// <summary>
		/// 綽號的容器
		/// </summary>
		public GameObject NickObj;

		/// <summary>
		/// 綽號
		/// </summary>
		public WGText NickName;

		/// <summary>
		/// 簡介
		/// </summary>
		public WGText Introduction;

		/// <summary>
		/// hp bar
		/// </summary>
		public WGFilledMark HP;

		/// <summary>
		/// mp bar
		/// </summary>
		public WGFilledMark MP;

		/// <summary>
		/// 攻擊力
		/// </summary>
		public WGText Attack;

		/// <summary>
		/// 防禦力
		/// </summary>
		public WGText Defense;

		/// <summary>
		/// Each stat has a base text and a Final line. The Final line shows the stat's percentage
		/// modifier and is hidden when that modifier is zero.
		/// </summary>
		public WGText Hit;
		public WGText FinalHit;

		public WGText Dodge;
		public WGText FinalDodge;

		public WGText Parry;
		public WGText FinalParry;

		public WGText Crit;
		public WGText FinalCrit;

		public WGText CounterAttack;
		public WGText FinalCounterAttack;

		public WGText Move;

		/// <summary>
		/// StringTable key whose Text is the label placed before every Final percentage line.
		/// </summary>
		private const string finalRateId = "SecondaryInterface1806";

		/// <summary>
		/// BufferGroup
		/// </summary>
		public WGBufferGroup BufferGroup;

		/// <summary>
		/// Indexed the same as the unit's EquipSkills. OnSkillHighlighed treats indices 0 to 3 as
		/// these buttons.
		/// </summary>
		public WGSkillBtn[] Skill_Buttons;

		/// <summary>
		/// Reached by any skill index of 4 or above in OnSkillHighlighed.
		/// </summary>
		public WGSkillBtn Special_Skill_Button;

		public WGPropsIntroduction Mantra;

		public WGPropsIntroduction Weapon;

		public WGPropsIntroduction Cloth;

		public WGPropsIntroduction Jewelry;

		/// <summary>
		/// 字詞介紹(裝備)
		/// </summary>
		public Fenratro.Controller.InputSelectable EquipSelectable;

		/// <summary>
		/// 字詞介紹(技能)
		/// </summary>
		public Fenratro.Controller.InputSelectable SkillSelectable;

		/// <summary>
		/// 字詞介紹(狀態)
		/// </summary>
		public Fenratro.Controller.InputSelectable BuffSelectable;

		/// <summary>
		/// 技能邊緣
		/// </summary>
		public WGBorder SkillBorder;

		/// <summary>
		/// 字詞介綉
		/// </summary>
		public WGBattleStatusTip Battle_Status_Tip;

        #endregion

        [SerializeField]
		private TouchController TouchArea;

		/// <summary>
		/// The unit last passed to UpdateView. The highlight handlers read it, so UpdateView must
		/// run before them.
		/// </summary>
		private Fenratro.Battle.WuxiaUnit unit = null;

		/// <summary>
		/// Buffs from the last UpdateView. OnBufferHighlighed searches this list by buffer id.
		/// </summary>
		private List<BufferInfo> bufferInfos = null;

		/// <summary>
		/// OnPropsUnHighlighed sets it to true after hiding the tip. Each equipment highlight and
		/// OnSkillUnHighlighed set it back to false. As a result, moving from an equipment tip to a
		/// skill clears the tip once, while moving between skills does not.
		/// </summary>
		private bool skillTipIsOn = false;

		/// <summary>
		/// Which input group has focus. OnKeyDown reads it to decide edge transitions.
		/// </summary>
		private enum selectableState
		{
			Equip,
			Skill,
			Buff
		}

		private UIBattleStatus.selectableState currentSelectable = UIBattleStatus.selectableState.Equip;

		#region Unity

		protected override void Awake()
		{
			// The right-click handler is subscribed before base.Awake runs.
			this.TouchArea.OnMouseDown += OnMouseDown;
			base.Awake();
		}
		#endregion
		#region Methods
		public override void Show()
		{
			// Pushed before showing and popped after hiding, so the form receives keys only while
			// visible.
			Input.Push(this);
			base.Show();
		}

		public override void Hide()
		{
			base.Hide();
			Input.Pop(this);
		}

		public void UpdateView(WuxiaUnit _unit)
		{

			unit = _unit;
			// 設定立繪
			string protrait_path = string.Format(GameConfig.HalfProtraitPath, _unit.ProtraitId, EmotionType.General.ToString("g"));
			Protrait.Sprite = Resource.Load<Sprite>(protrait_path);

			// 設定屬性
			string element_path = string.Format(GameConfig.ElementPath, _unit.Element, EmotionType.General.ToString("g"));
			Element.Sprite = Resource.Load<Sprite>(element_path);

			// 設定姓名
			Name.Text = _unit.FullName;

			// 設定外號
			if (_unit.NickName.IsNullOrEmpty())
			{
				NickObj.SetActive(false);
			}

			else
			{
				NickObj.SetActive(true);
				NickName.Text = _unit.NickName;
			}

			// 設定簡介
			Introduction.Text = _unit.Description.Replace(true);

			// 設定HP和MP
			HP.SetValue(_unit.HP, _unit.MaxHP);
			MP.SetValue(_unit.MP, _unit.MaxMP);
			// Fetched once and reused as the prefix for all five Final lines. It is null when the
			// string table has no entry.
			var hitrate = Game.Data.Get<StringTable>(finalRateId)?.Text;
			// 設定攻防命閃暴反擊
			Attack.Text = (_unit[BattleProperty.Attack] < 0 ? 0 : _unit[BattleProperty.Attack]).ToString();
			Defense.Text = (_unit[BattleProperty.Defense] < 0 ? 0 : _unit[BattleProperty.Defense]).ToString();

			Hit.Text = (_unit[BattleProperty.Hit] < 0 ? 0 : _unit[BattleProperty.Hit]).ToString();

			var finalHitRate = _unit[BattleProperty.Hit_Rate];
			// A zero rate hides the line; a nonzero rate shows it again.
			FinalHit.gameObject.SetActive(true);
			// With label L, a rate of 5 gives "L+5%" and a rate of -3 gives "L-3%", because the
			// minus sign comes from the number's own ToString.
			if (finalHitRate == 0)
				FinalHit.gameObject.SetActive(false);

            else
				FinalHit.Text = finalHitRate > 0 ? string.Format("{0}+{1}%", hitrate, finalHitRate.ToString()) : string.Format("{0}{1}%",hitrate, finalHitRate.ToString());
				

			Dodge.Text = (_unit[BattleProperty.Dodge] < 0 ? 0 : _unit[BattleProperty.Dodge]).ToString();
			var finalDodgeRate = _unit[BattleProperty.Dodge_Rate];
			// Dodge, parry, crit and counter follow the same pattern as hit, and all use the same
			// label prefix.
			FinalDodge.gameObject.SetActive(true);
			if (finalDodgeRate == 0)
				FinalDodge.gameObject.SetActive(false);

			else
				FinalDodge.Text = finalDodgeRate > 0 ? string.Format("{0}+{1}%",hitrate, finalDodgeRate.ToString()) : string.Format("{0}{1}%", hitrate, finalDodgeRate.ToString());


			Parry.Text = (_unit[BattleProperty.Parry] < 0 ? 0 : _unit[BattleProperty.Parry]).ToString();
			var finalParryRate = _unit[BattleProperty.Parry_Rate];
			FinalParry.gameObject.SetActive(true);
			if (finalParryRate == 0)
				FinalParry.gameObject.SetActive(false);

			else
				FinalParry.Text = finalParryRate > 0 ? string.Format("{0}+{1}%", hitrate, finalParryRate.ToString()) : string.Format("{0}{1}%", hitrate, finalParryRate.ToString());


			Crit.Text = (_unit[BattleProperty.Critical] < 0 ? 0 : _unit[BattleProperty.Critical]).ToString();

			var finalCritRate = _unit[BattleProperty.Critical_Rate];
			FinalCrit.gameObject.SetActive(true);
			if (finalCritRate == 0)
				FinalCrit.gameObject.SetActive(false);

			else
				FinalCrit.Text = finalCritRate > 0 ? string.Format("{0}+{1}%", hitrate, finalCritRate.ToString()) : string.Format("{0}{1}%", hitrate, finalCritRate.ToString());

			CounterAttack.Text = (_unit[BattleProperty.Counter] < 0 ? 0 : _unit[BattleProperty.Counter]).ToString();
			var finalCounterRate = _unit[BattleProperty.Counter_Rate];
			FinalCounterAttack.gameObject.SetActive(true);

			if (finalCounterRate == 0)
				FinalCounterAttack.gameObject.SetActive(false);

			else
				FinalCounterAttack.Text = finalCounterRate > 0 ? string.Format("{0}+{1}%", hitrate, finalCounterRate.ToString()) : string.Format("{0}{1}%", hitrate, finalCounterRate.ToString());


			Move.Text = _unit[BattleProperty.Move].ToString();

			// 設定buffer資訊
			bufferInfos = _unit.GetBuffers();
			// The same list is kept in bufferInfos, so later highlight lookups match the icons
			// shown.
			BufferGroup.SetBuffer(bufferInfos);

			// 設定技能資訊
			set_all_button(_unit);

			// 設定法寶
			var mInfo = new PropsIntroductionInfo();
			// An empty mantra slot uses the "MentalEmpty" category sprite; otherwise the item's
			// own icon is shown.
			if (_unit.CurrentMantra == null)
			{
				mInfo.PropsCategory = this.Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, "MentalEmpty"));
			}
			else
			{
				mInfo.PropsCategory = _unit.CurrentMantra.Item.Icon;
			}
			Mantra.UpdateWidget(mInfo);

			// 設定武器
			var witem = unit.info.Equip.GetEquip(EquipType.Weapon);
			// Weapon, cloth and jewelry icons load by category: "Empty" for an empty slot,
			// otherwise the integer value of PropsCategory in the path.
			var wInfo = new PropsIntroductionInfo();
			if (witem == null)
			{
				wInfo.PropsCategory = this.Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, "Empty"));
			}
			else
			{
				wInfo.PropsCategory = this.Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)witem.PropsCategory));
			}
			Weapon.UpdateWidget(wInfo);

			// 設定身體
			var citem = unit.info.Equip.GetEquip(EquipType.Cloth);
			var cInfo = new PropsIntroductionInfo();
			if (citem == null)
			{
				cInfo.PropsCategory = this.Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, "Empty"));
			}
			else
			{
				cInfo.PropsCategory = this.Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)citem.PropsCategory));
			}
			Cloth.UpdateWidget(cInfo);

			// 設定飾品
			var jitem = unit.info.Equip.GetEquip(EquipType.Jewelry);
			var jInfo = new PropsIntroductionInfo();
			if (jitem == null)
			{
				jInfo.PropsCategory = this.Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, "Empty"));
			}
			else
			{
				jInfo.PropsCategory = this.Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)jitem.PropsCategory));
			}
			Jewelry.UpdateWidget(jInfo);

			// Each time the view is filled, input focus returns to the first entry of the
			// equipment group.
			Input.Push(this);
			this.SetInputSelectable(this.EquipSelectable);
			this.EquipSelectable.SetFirstSelected();
			this.currentSelectable = selectableState.Equip;

		}

		/// <summary>
		/// 用no skill 資料把技能欄位全換掉
		/// </summary>
		private void reset_all_button()
		{
			// Clears every slot first, so skills from a previously shown unit don't remain when
			// this unit has fewer.
			Special_Skill_Button.SetSkill(null, true);
			for (int i = 0; i < Skill_Buttons.Length; i++)
			{
				Skill_Buttons[i].SetSkill(null, true);
			}

		}
		/// <summary>
		/// 設定技能按鈕
		/// </summary>
		/// <param name="_unit"></param>
		private void set_all_button(WuxiaUnit _unit)
		{
			// 先全部歸回原位-_-||....
			reset_all_button();
			
			// A null unit leaves all slots empty.
			if (_unit == null) return;

			
			var skills = _unit.EquipSkills;
			var learned_skills = _unit.LearnedSkills;

			// Slot i of EquipSkills fills Skill_Buttons[i], so Skill_Buttons must be at least as
			// long. Empty ids and skills missing from LearnedSkills leave that slot empty.
			for (int i = 0; i < skills.Length; i++)
			{
				if (!string.IsNullOrEmpty(skills[i]))
				{
					if (learned_skills.ContainsKey(skills[i]))
					{
						var skill_data = learned_skills[skills[i]];
						Skill_Buttons[i].SetSkill(skill_data);
					}
				}
			}
			// The special skill follows the same rule: it shows only if set and learned.
			if (!string.IsNullOrEmpty(_unit.SpecialSkill))
			{
				if (learned_skills.ContainsKey(_unit.SpecialSkill))
				{
					var skill_data = learned_skills[_unit.SpecialSkill];
					Special_Skill_Button.SetSkill(skill_data);
				}
			}
		}
		#endregion Methods
		#region Message

		public void OnSkillHighlighed(int _idx)
		{
			// Clears any leftover equipment tip first (see skillTipIsOn).
			OnPropsUnHighlighed();

			// Indices 0 to 3 are regular slots; any other value is treated as the special skill.
			if (_idx < 4)

			{
				var skillbtn = Skill_Buttons[_idx];
				var skill = skillbtn.SkillData;

				if (skill != null)

					Battle_Status_Tip.ShowTip(this.unit, skill);

				else Battle_Status_Tip.HideTip();
			}

			else
			{
				var special_skill = Special_Skill_Button.SkillData;

				if (special_skill != null)

					Battle_Status_Tip.ShowTip(this.unit, special_skill);

				else Battle_Status_Tip.HideTip();
			}
		}

		public void OnBorderSelect()
		{
			SkillBorder.OnSelect();
		}

		public void OnBorderDeselect()
		{
			SkillBorder.OnDeSelect();
		}

		public void OnSkillUnHighlighed()
		{
			Battle_Status_Tip.HideTip();
			skillTipIsOn = false;
		}

		public void OnBufferHighlighed(int  _idx)
		{
			// An index past the buff list is ignored, and any current tip stays as it is.
			if (_idx < bufferInfos.Count)
			{

				var bufficon = BufferGroup.GetBufferIcon(_idx);

				// The icon's buffer id is matched against bufferInfos; if there is no match, the
				// tip is hidden.
				var buffinfo = bufferInfos.Find(x => x.BufferId == bufficon.bufferid);

				if (buffinfo != null)
				{
					Battle_Status_Tip.ShowTip(this.unit,buffinfo);
				}
				else Battle_Status_Tip.HideTip();
			}
		}

        public void OnBufferUnHighlighed()
        {
            Battle_Status_Tip.HideTip();
        }

        public void OnMantraHighlighed()
        {
			skillTipIsOn = false;
            // Needs the unit from UpdateView; an empty mantra slot hides the tip.
            if (unit.CurrentMantra != null)
                Battle_Status_Tip.ShowTip(this.unit, unit.CurrentMantra);
			else Battle_Status_Tip.HideTip();
		}

		public void OnWeaponHighlighed()
		{
			skillTipIsOn = false;
			// Equipment is read from unit.info when the slot is highlighted, not from the icons
			// set in UpdateView.
			var witem = unit.info.Equip.GetEquip(EquipType.Weapon);
			if (witem != null)
			{
				Battle_Status_Tip.ShowTip(this.unit, witem);

			}
				
			else Battle_Status_Tip.HideTip();
		}

		public void OnClothHighlighed()

		{
			skillTipIsOn = false;
			var citem = unit.info.Equip.GetEquip(EquipType.Cloth);
			if (citem != null)
				Battle_Status_Tip.ShowTip(this.unit, citem);

			else Battle_Status_Tip.HideTip();
		}

		public void OnJewelryHighlighed()
		{
			skillTipIsOn = false;
			var jitem = unit.info.Equip.GetEquip(EquipType.Jewelry);
			if (jitem != null)
				Battle_Status_Tip.ShowTip(this.unit, jitem);

			else
				Battle_Status_Tip.HideTip();

		}

		public void OnPropsUnHighlighed()
		{
			// Hides only once until a highlight resets the flag.
			if (!skillTipIsOn)
			{
				Battle_Status_Tip.HideTip();
				skillTipIsOn = true;
			}

		}

		public void SwitchBuff()
        {
			SwitchInput(selectableState.Buff);
		}
		public void SwitchEquip()
		{
			SwitchInput(selectableState.Equip);
		}
		public void SwitchSkill()
		{
			SwitchInput(selectableState.Skill);
		}

		/// <summary>
		/// Only the target group stays registered for input. An index of -1 keeps that group's
		/// current selection; any other value selects that entry of its InputNavigations.
		/// </summary>
		private void SwitchInput(selectableState state,int index = -1)
        {
            switch (state)
            {
                case selectableState.Equip:
					RemoveInputSelectable(this.BuffSelectable);
					RemoveInputSelectable(this.SkillSelectable);
					SetInputSelectable(EquipSelectable);
					if(index > -1) EquipSelectable.CurrentSelected = EquipSelectable.InputNavigations[index];
					currentSelectable = selectableState.Equip;
					break;

				case selectableState.Buff:
					RemoveInputSelectable(this.SkillSelectable);
					RemoveInputSelectable(this.EquipSelectable);
					SetInputSelectable(BuffSelectable);
					if (index > -1) BuffSelectable.CurrentSelected = BuffSelectable.InputNavigations[index];
					currentSelectable = selectableState.Buff;
					break;

				case selectableState.Skill:
					RemoveInputSelectable(this.BuffSelectable);
					RemoveInputSelectable(this.EquipSelectable);
					SetInputSelectable(SkillSelectable);
					if (index > -1) SkillSelectable.CurrentSelected = SkillSelectable.InputNavigations[index];
					currentSelectable = selectableState.Skill;
					break;
            }
        }

        #endregion

        public override void OnKeyDown(Key key)
		{
			switch (key)
			{
				case Key.LeftAxisUp:
					// Up leaves equipment only from its first entry. The return skips base
					// handling, so the same key doesn't also move within the new group.
					if (currentSelectable == selectableState.Equip && EquipSelectable.CurrentSelected == EquipSelectable.InputNavigations[0])
					{
						SwitchInput(selectableState.Buff, 0);
						return;
						
					}
					break;

				case Key.LeftAxisDown:
					// Down from buffs and right from equipment switch from any entry. Left from
					// skills switches only from the first entry.
					if (currentSelectable == selectableState.Buff)
					{
						SwitchInput(selectableState.Equip, 0);
						return;

					}
					break;

				case Key.LeftAxisRight:
					if(currentSelectable == selectableState.Equip)
					{
						SwitchInput(selectableState.Skill, 0);
						return;

					}
					break;

				case Key.LeftAxisLeft:
					if(currentSelectable == selectableState.Skill && SkillSelectable.CurrentSelected == SkillSelectable.InputNavigations[0])
					{
						SwitchInput(selectableState.Equip, 0);
						return;

					}
					break;

				case Key.Y:
				// Y and Cancel hide the form, then still pass the key to base.OnKeyDown.
				case Key.Cancel:
					Hide();
					break;
			}

            base.OnKeyDown(key);
		}

		private void OnMouseDown(float x, float y, PointerEventData.InputButton btn)
		{
			
			// Only the right button closes the panel; other buttons are ignored.
			if (btn == PointerEventData.InputButton.Right)
			{
				this.Hide();
			}
		}
	}
}
