/*
 * Reads an integer from the global GameData.Flag table by name and hands it to CompareCondition,
 * which compares it with value using op. ToString renders the comparison in text and appends the
 * Desc note on a new line.
 */
using static Fenratro.Game;

namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("條件/全域旗標")]
    public class BattleFactorGlobalFlag : CompareCondition
    {
        [InputField("旗標名稱")]
        public string flagName = string.Empty;

        [InputField("備註")]
        public string Desc;

        protected override int GetProperty()
        {
            // A flag that was never set reads as 0, so "Equal 0" and "LessThen 1" both hold for
            // it.
            if (GameData.Flag.ContainsKey(flagName))
            {
                return GameData.Flag[flagName];
            }

            return 0;
        }

        public override string ToString()
        {
            var str = string.Empty;
            switch (op)
            {
                case Operator.GreaterThen:
                    str += $"{flagName} 超過 {value} 值";
                    break;
                case Operator.Equal:
                    str += $"{flagName} 等於 {value} 值";
                    break;
                case Operator.LessThen:
                    str += $"{flagName} 小於 {value} 值";
                    break;
                case Operator.NotEqual:
                    str += $"{flagName} 不等於 {value} 值";
                    break;
            }

            // Desc is appended even when it is null or empty. An operator outside the four cases
            // leaves only the newline and the note.
            str += "\n" + Desc;

            return str;
        }
    }
}
