/*
 * Tests whether the player's unit has the selected Element, and the exiat flag inverts the result.
 * The player unit is looked up in UnitGenerator by GameConfig.Player. A missing manager or a
 * missing player unit returns Error. ToString picks 是 or 不是 and the element's DisplayNameAttribute
 * name, falling back to the enum name.
 */
using Fenratro.Battle;
using Fenratro.Data;
using System;
using System.Reflection;

namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("條件/主角功體")]
    [Serializable]
    public class BattleFactorPlayerElement : ConditionNode
    {
        [InputField("功體")]
        public Element element;
        [InputField("反向")]
        public bool exiat = false;

        public override Status GetValue()
        {
            if (WuxiaBattleManager == null)
            {
                return Status.Error;
            }

            var player_unit = WuxiaBattleManager.UnitGenerator[GameConfig.Player];
            if (player_unit == null)
            {
                return Status.Error;
            }

            // The unit stores its element as an int, so the enum is cast before comparing; the
            // enum numbering must match what the unit stores.
            var r = (player_unit.Element == (int)element);
            // With exiat set, a match becomes Failure and a mismatch becomes Success.
            if (exiat) r = !r;

            return (r)? Status.Success : Status.Failure;
        }

        public override string ToString()
        {
            var flag = (exiat) ? " 不是 " : " 是 ";
            // {0} is left as a placeholder and filled by the string.Format calls below.
            var text = "當 主角功體 " + flag + "{0} ";
            var member_info = element.GetType().GetField(element.ToString());
            var atribute_info = member_info.GetCustomAttributes(typeof(DisplayNameAttribute), false);

            if (atribute_info != null && atribute_info.Length > 0) {
                return string.Format(
                    text,
                    (atribute_info[0] as DisplayNameAttribute).Name
                );
            }else{
                return string.Format(
                    text,
                    element.ToString()
                );
            }
        }
    }
}
