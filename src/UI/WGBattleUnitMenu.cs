/*
 * Runs the battle action menu for one WuxiaUnit: skill slots, a special skill, equip and potion
 * buttons, rest, and their hover tips. SetUnit records which button groups may appear and
 * subscribes to the unit's property and block events. It then fills the buttons through
 * set_all_button, which first clears them with reset_all_button. Clicks pass through OnSkillClick,
 * which checks restriction states, movement, cooldown and MP before raising SkillClick. Both that
 * path and OnRestClick turn Block on first; Hide or the unit's OnBlockAction turns it off.
 */
using Fenratro.Battle;
using Fenratro.Data;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// 戰鬥單位的選單
    /// </summary>
    public class WGBattleUnitMenu : UIWidget
    {
        /// <summary>
        /// 一般技能
        /// </summary>
        [SerializeField]
        private WGSkillBtn[] skill_buttons;

        /// <summary>
        /// 特殊技能
        /// </summary>
        [SerializeField]
        private WGSkillBtn special_skill_button;

        [SerializeField]
        private WGBtn equip_button;
        [SerializeField]
        private WGBtn potion_button;

        [SerializeField]
        private WGAbilityInfo ability_info;

        /// <summary>
        /// 休息說明
        /// </summary>
        [SerializeField]
        private GameObject rest_info;

        /// <summary>
        /// 道具說明
        /// </summary>
        [SerializeField]
        private GameObject potion_info;

        /// <summary>
        /// Animated buttons that ResetBtnsDynamics returns to their Normal state.
        /// </summary>
        [SerializeField]
        private List<UIDynamic> btnDynamics;

        /// <summary>
        /// Raised with the chosen skill once every check in OnSkillClick passes; RestClick is
        /// raised by OnRestClick.
        /// </summary>
        public Action<SkillData> SkillClick;
        public Action RestClick;

        /// <summary>
        /// Set to OnSkillClick in Awake, so a keyboard index goes through the same checks as a
        /// click.
        /// </summary>
        public Action<int> KeyboardSkill;

        [SerializeField]
        private Image attribute_image;
        [SerializeField]
        private Image potion_mask;
        /// <summary>
        /// Turned on just before a skill or rest action is raised; the unit can switch it through
        /// SetBlockActive.
        /// </summary>
        [SerializeField]
        private GameObject Block;
        private WuxiaUnit unit;

        /// <summary>
        /// Set in SetUnit; these decide which button groups set_all_button fills.
        /// </summary>
        private bool is_show_skill = false;
        private bool is_show_special = false;
        private bool is_show_item = false;
        /// <summary>
        /// String-table key for the not-enough-MP prompt.
        /// </summary>
        private const string need_more_mp = "SecondaryInterface1207";
        protected override void Awake()
        {
            base.Awake();
            KeyboardSkill = OnSkillClick;

        }
        public override void Show()
        {
            base.Show();
        }
        public override void Hide()
        {
            // Block is cleared on Hide, so the next Show starts with it off unless something turns
            // it on again.
            Block.SetActive(false);
            base.Hide();
            ability_info.Hide();
        }
        /// <summary>
        /// 設置戰鬥單位為該選單現示的單位
        /// </summary>
        public void SetUnit(WuxiaUnit _unit, bool _is_show_skill, bool _is_show_special, bool _is_show_item)
        {
            // The flags are stored before the null check, so a null unit still changes them but
            // keeps the previous unit and its buttons.
            is_show_skill = _is_show_skill;
            is_show_special = _is_show_special;
            is_show_item = _is_show_item;
            if (_unit != null)
            {
                // Removing the handler first keeps a single PropertyChange subscription when the
                // same unit is set again.
                _unit.PropertyChange -= OnPropertyChanged;
                // Clears the buttons before the new unit's skills are drawn at the end of the
                // method.
                set_all_button(null);
                ability_info.SetUnit(_unit);
                unit = _unit;
            }
            else
                return;

            unit.OnBlockAction += SetBlockActive;
            unit.PropertyChange += OnPropertyChanged;
            set_all_button(unit);
            OnElementChange(unit.Element);
        }
        /// <summary>
        /// Only Element changes are handled here; in that case value is the new element number.
        /// </summary>
        private void OnPropertyChanged(BattleProperty prop, int value)
        {
            BattleProperty property = prop;
            switch (property)
            {
                case BattleProperty.Element:
                    OnElementChange(value);
                    break;
                default:
                    break;
            }
        }
        private void OnElementChange(int element)
        {
            // Skipped when no image is assigned.
            if (attribute_image)
            {
                // The element number is formatted into GameConfig.ElementPath to get the sprite's
                // resource path.
                var path = string.Format(GameConfig.ElementPath, element);
                var icon = Resource.Load<Sprite>(path);
                attribute_image.sprite = icon;
            }
        }

        /// <summary>
        /// 重設選單
        /// </summary>
        private void reset_all_button(bool is_close_skill = false)
        {
            special_skill_button.SetSkill();
            // SetSkill with no arguments clears a button; is_close_skill also hides the skill
            // buttons. The equip and potion buttons are always hidden here.
            special_skill_button.gameObject.SetActive(!is_close_skill);
            for (int i = 0; i < skill_buttons.Length; i++)
            {
                skill_buttons[i].SetSkill();
                skill_buttons[i].gameObject.SetActive(!is_close_skill);
            }
            equip_button.gameObject.SetActive(false);
            potion_button.gameObject.SetActive(false);
        }

        /// <summary>
        /// 設置選單
        /// </summary>
        private void set_all_button(WuxiaUnit unit)
        {
            reset_all_button();
            if (unit == null)
                return;

            // A unit that is already acting shows no skill buttons at all.
            if (unit.IsAction)
            {
                reset_all_button(true);
            }
            else
            {
                var equip_skills = unit.EquipSkills;
                var all_skill = unit.LearnedSkills;
                //是否封印中
                bool is_seal = false;
                // Daze or Seal above zero draws learned skills as sealed; OnSkillClick rejects
                // clicks in the same states.
                if (unit[BattleRestrictedState.Daze] > 0
                    || unit[BattleRestrictedState.Seal] > 0)
                    is_seal = true;
                if (is_show_skill)
                {
                    // Equipped slot i fills skill_buttons[i], so equip_skills must not be longer
                    // than skill_buttons. Slots that are empty, or that name a skill the unit has
                    // not learned, stay cleared.
                    for (int i = 0; i < equip_skills.Length; i++)
                    {
                        if (!equip_skills[i].IsNullOrEmpty() && all_skill.ContainsKey(equip_skills[i]))
                        {
                            var skill = all_skill[equip_skills[i]];
                            skill_buttons[i].SetSkill(skill, is_seal);
                        }
                    }
                }
                if (is_show_special)
                {
                    if (!unit.SpecialSkill.IsNullOrEmpty() && all_skill.ContainsKey(unit.SpecialSkill))
                    {
                        var skill = all_skill[unit.SpecialSkill];
                        special_skill_button.SetSkill(skill, is_seal);
                    }
                }
                if (is_show_item)
                {
                    // The potion button always appears with the item group; the equip button
                    // appears only when the unit can equip.
                    equip_button.gameObject.SetActive(unit.CanEquip);
                    potion_button.gameObject.SetActive(true);
                }
            }
        }
        private void SetBlockActive(bool active)
        {
            Block.SetActive(active);
        }

        #region 點擊一般技能
        public void OnSkillClick(int _idx)
        {
            if (unit[BattleRestrictedState.Daze] > 0 || unit[BattleRestrictedState.Seal] > 0)
                return;
            if (unit.IsMoving)
                return;
            // Indices 0 to 3 are normal slots; any higher index, such as 4, selects the special
            // skill.
            if (_idx < 4)//一般技能
            {
                var skill = skill_buttons[_idx].SkillData;

                // A null slot or any nonzero cooldown ignores the click without a message.
                if (skill == null || skill.CurrentCD != 0)
                    return;

                // The MP check is skipped while No_Consumption is active. For example, MP 10
                // against RequestAP 15 with No_Consumption 0 shows the prompt and raises nothing;
                // with No_Consumption 1 the skill is raised.
                if (unit.MP < skill.Item.RequestAP && unit[BattleLiberatedState.No_Consumption] == 0)
                {
                    //現有MP不足
                    var msg = Game.Data.Get<StringTable>(need_more_mp).Text;
                    Game.UI.AddMessage(msg, UIPromptMessage.PromptType.Special);
                }
                else
                {
                    Block.SetActive(true);
                    SkillClick?.Invoke(skill);
                }
            }
            else
            {
                var skill = special_skill_button.SkillData;

                if (skill == null || skill.CurrentCD != 0)
                    return;

                // Unlike the normal branch, the special skill checks MP without looking at
                // No_Consumption.
                if (unit.MP < skill.Item.RequestAP)
                {
                    //現有MP不足
                    var msg = Game.Data.Get<StringTable>(need_more_mp).Text;
                    Game.UI.AddMessage(msg, UIPromptMessage.PromptType.Special);
                }
                else
                {
                    Block.SetActive(true);
                    SkillClick?.Invoke(skill);
                }
            }
        }
        #endregion

        #region 反光技能按鈕
        /// <summary>
        /// Uses the same index split as OnSkillClick; an empty slot shows no tip.
        /// </summary>
        public void OnSkillHighlighed(int _idx)
        {
            if (_idx < 4)
            {
                var skill = skill_buttons[_idx].SkillData;
                if (skill != null)
                    ability_info.ShowTip(skill);
            }
            else
            {
                var skill = special_skill_button.SkillData;
                if (skill != null)
                    ability_info.ShowTip(skill);
            }
        }
        #endregion

        #region 不反光技能按鈕
        public void OnSkillUnHighlighed()
        {
            ability_info.Hide();
        }
        #endregion

        #region 反光休息
        public void OnRestHighlighted()
        {
            rest_info.SetActive(true);
        }
        #endregion

        #region 不反光休息
        public void OnRestUnHighlighted()
        {
            rest_info.SetActive(false);
        }
        #endregion

        #region 反光道具
        public void OnPotionHighlighted()
        {
            potion_info.SetActive(true);
        }
        #endregion

        #region 不反光道具
        public void OnPotionUnHighlighted()
        {
            potion_info.SetActive(false);
        }
        #endregion

        /// <summary>
        /// Both getters return is_show_item, the single flag from SetUnit that governs the equip
        /// and potion buttons.
        /// </summary>
        public bool GetShowEquip()
        {
            return is_show_item;
        }
        public bool GetShowPotion()
        {
            return is_show_item;
        }
        public void OnRestClick()
        {
            Block.SetActive(true);
            RestClick?.Invoke();
        }

        /// <summary>
        /// Closes the skill, rest and potion tips at once.
        /// </summary>
        public void HideTip()
        {
            ability_info.Hide();
            OnRestUnHighlighted();
            OnPotionUnHighlighted();
        }

        public void ResetBtnsDynamics()
        {
            foreach (var btnDynamic in btnDynamics)
            {
                btnDynamic.SetTrigger("Normal");
            }
        }
    }
}
