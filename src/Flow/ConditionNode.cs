/*
 * Base types for boolean flow conditions. ConditionNode outputs a bool and shows its type name by
 * default. Comparator adds an operator and an integer threshold, which subclasses apply to a
 * current value through Execute. Probability succeeds at random with a given percent chance.
 */
using System;

namespace Fenratro.Flow
{
    public abstract class ConditionNode : OutputNode<bool>
    {
        public override string ToString()
        {
            return GetType().Name;
        }
    }

    public abstract class Comparator : ConditionNode
    {
        [InputField("比較方式", required = true)]
        public Operator op;

        [InputField("值", required = true)]
        public int value = 1;

        public bool Execute(int current)
        {
            switch (op)
            {
                // The current value is on the left. With GreaterThen and value 1, a current value
                // of 2 gives true and 1 gives false.
                case Operator.GreaterThen: return current > value;
                case Operator.Equal: return current == value;
                case Operator.LessThen: return current < value;
                case Operator.NotEqual: return current != value;
                // Any operator not listed gives false.
                default: return false;
            }
        }

        public override string ToString()
        {
            string displayName = Utility.EnumDisplayName.GetEnumDisplayName(typeof(Operator), op.ToString("g"));
            return $"{displayName} {value}";
        }
    }

    [MenuOrder(1000)]
    [Description("條件/機率")]
    public class Probability : ConditionNode
    {
        [InputField("值(百分比)", required = false)]
        public float value;
        public override bool GetValue()
        {
            if (!UnityEngine.Application.isPlaying) return false;
            // Reseeds UnityEngine.Random, whose state is global, from a new GUID hash on each
            // call.
            UnityEngine.Random.InitState(Guid.NewGuid().GetHashCode());
            // Random.value lies in [0, 1] and is scaled to a percentage. With value 30, the result
            // is true when the roll is below 30, so about 30% of the time. A value of 0 or less
            // always gives false.
            return UnityEngine.Random.value * 100 < value;
        }

        public override string ToString()
        {
            return $"機率 : {value}";
        }
    }
}
