/*
 * Supplies a unit's HP as a whole-number percentage for CompareCondition to compare with value.
 * ToString returns an empty string for an unknown operator.
 */
using UnityEngine;

namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("條件/戰鬥單位血量")]
    public class BattleFactorTargetHp : CompareCondition
    {
        [InputField("unitID")]
        public string unitId = string.Empty;

        protected override int GetProperty()
        {
            if (WuxiaBattleManager == null)
            {
                // -1 marks a missing manager or unit, so "LessThen" with any value of 0 or more
                // succeeds in that case.
                return -1;
            }

            var unit = WuxiaBattleManager.UnitGenerator[unitId];
            if (unit == null)
            {
                return -1;
            }

            // HPPercent is scaled by 100 and rounded up; for example, 0.301 becomes 31, so any
            // remaining HP above zero reads as at least 1.
            return Mathf.CeilToInt(unit.HPPercent * 100);
        }

        public override string ToString()
        {
            switch (op)
            {
                case Operator.GreaterThen:
                    return $"{unitId} 超過 {value} %血";
                case Operator.Equal:
                    return $"{unitId} 等於 {value} %血";
                case Operator.LessThen:
                    return $"{unitId} 小於 {value} %血";
                case Operator.NotEqual:
                    return $"{unitId} 不等於 {value} %血";
            }

            return string.Empty;
        }
    }
}
