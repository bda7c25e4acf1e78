/*
 * Reads an integer battle variable from the owning graph by name and hands it to CompareCondition,
 * which compares it with value using op. ToString works the same way as the global flag node: an
 * operator phrase, a newline, then Desc.
 */
namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("條件/戰鬥旗標")]
    public class BattleFactorLocalFlag : CompareCondition
    {
        [InputField("旗標名稱")]
        public string flagName = string.Empty;

        [InputField("備註")]
        public string Desc;

        protected override int GetProperty()
        {
            // Only a BattleBehaviourGraph is searched; any other graph type, or a missing name,
            // yields 0.
            if (Graph is BattleBehaviourGraph graph)
            {
                if (graph.Variables.ContainsKey(flagName))
                    return Graph.GetVariable<int>(flagName);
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

            str += "\n" + Desc;

            return str;
        }
    }
}
