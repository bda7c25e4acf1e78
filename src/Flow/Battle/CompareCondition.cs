/*
 * Base for conditions that compare one integer with value. A subclass supplies the integer through
 * GetProperty, and GetValue applies op to it.
 */
namespace Fenratro.Flow.Battle
{
    public abstract class CompareCondition : ConditionNode
    {
        [InputField("比較")]
        public Operator op;

        [InputField("值")]
        public int value;

        protected abstract int GetProperty();

        public override Status GetValue()
        {
            // GetProperty is read once per evaluation; for example, p = 30 with LessThen 50 gives
            // Success.
            int p = GetProperty();

            switch (op)
            {
                case Operator.GreaterThen:
                    return (p > value) ? Status.Success : Status.Failure;

                case Operator.Equal:
                    return (p == value) ? Status.Success : Status.Failure;

                case Operator.LessThen:
                    return (p < value) ? Status.Success : Status.Failure;

                case Operator.NotEqual:
                    return (p != value) ? Status.Success : Status.Failure;
            }

            // An op outside the four handled operators yields Error, not Failure.
            return Status.Error;
        }
    }
}
