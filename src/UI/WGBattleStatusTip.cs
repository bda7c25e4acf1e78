/*
 * Battle tooltip with one ShowTip overload each for a skill, a buffer, a mantra and an item. Every
 * overload sets the "Show" flag on ui_dynamic, gives the unit to ability_info, then asks it to
 * show the entry, so the unit is set before the content. HideTip only clears that same flag.
 */
using Fenratro.Battle;
using Fenratro.Data;
using System.Collections.Generic;

namespace Fenratro.UI
{
    public class WGBattleStatusTip : UIWidget
    {
        public WGAbilityInfo ability_info;
        public UIDynamic ui_dynamic;
        public WGTip Tip;
        private List<TipInfo> infos = new List<TipInfo>();

        /// <summary>
        /// 顯示一技能
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="skill"></param>
        public void ShowTip(WuxiaUnit unit, SkillData skill)
        {
            // The "Show" bool is what HideTip sets back to false; show and hide just toggle it.
            ui_dynamic.SetBool("Show", true);
            ability_info.SetUnit(unit);
            ability_info.ShowTip(skill);
        }

        /// <summary>
        /// 顯示一Buffer
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="info"></param>
        public void ShowTip(WuxiaUnit unit, BufferInfo info)
        {
            ui_dynamic.SetBool("Show", true);
            ability_info.SetUnit(unit);
            ability_info.ShowTip(info);
        }

        /// <summary>
        /// 顯示一個心法
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="data"></param>
        public void ShowTip(WuxiaUnit unit, MantraData data)
        {
            ui_dynamic.SetBool("Show", true);
            ability_info.SetUnit(unit);
            ability_info.ShowTip(data);
        }

        /// <summary>
        /// Same sequence as the other overloads, for an item.
        /// </summary>
        public void ShowTip(WuxiaUnit unit, Props prop)
        {
            ui_dynamic.SetBool("Show", true);
            ability_info.SetUnit(unit);
            ability_info.ShowTip(prop);

        }

        public void HideTip()
        {
            ui_dynamic.SetBool("Show", false);
        }
    }
}
