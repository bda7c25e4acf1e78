/*
 * Compares the battle's current turn number with value using op, through CompareCondition.
 */
namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("條件/回合數")]
    public class BattleFactorTurn : CompareCondition
    {
        public override string ToString()
        {
            switch (op)
            {
                case Operator.GreaterThen: return $"超過第 {value} 回合";
                case Operator.Equal:       return $"等於第 {value} 回合";
                case Operator.LessThen:    return $"小於第 {value} 回合";
                case Operator.NotEqual:    return $"不等於第 {value} 回合";
            }

            return string.Empty;
        }

        protected override int GetProperty()
        {
            // With no manager the turn reads as -1, so "Equal" or "GreaterThen" against a
            // non-negative value fails.
            return WuxiaBattleManager ? WuxiaBattleManager.Turn : -1;
        }
    }
}
