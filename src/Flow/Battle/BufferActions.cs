using Fenratro.Battle;

namespace Fenratro.Flow.Battle
{
    /// <summary>
    /// Adds to a battle stat of the unit that bears the buffer, once per stack added.
    /// </summary>
    [Description("狀態/增加屬性")]
    public class BufferPropertyAction : GameAction
    {
        [InputField("屬性")]
        public BattleProperty property;

        [InputField("值")]
        public int value;

        public override bool GetValue()
        {
            var info = Graph?.GetVariable<BufferInfo>("BufferInfo");
            if (info == null) return false;
            info.BufferAttributes[property] += value;
            return true;
        }

        public override string ToString() => $"{property} + {value}";
    }

    /// <summary>
    /// Puts a battle state on the unit that bears the buffer.
    /// </summary>
    [Description("狀態/限制狀態")]
    public class BufferRestrictedAction : GameAction
    {
        [InputField("狀態")]
        public BattleRestrictedState state;

        public override bool GetValue()
        {
            var info = Graph?.GetVariable<BufferInfo>("BufferInfo");
            if (info == null) return false;
            info.BufferAttributes[state] = 1;
            return true;
        }

        public override string ToString() => state.ToString();
    }

    /// <summary>
    /// Changes the HP of the unit that bears the buffer by value times its stacks (at least one):
    /// negative hurts, positive heals.
    /// </summary>
    [Description("狀態/體力變化")]
    public class BufferHpAction : GameAction
    {
        [InputField("值")]
        public int value;

        public override bool GetValue()
        {
            var info = Graph?.GetVariable<BufferInfo>("BufferInfo");
            var unit = info?.Unit;
            if (unit == null || unit.IsDead) return false;
            int amount = value * (info.Overlay > 0 ? info.Overlay : 1);
            if (amount >= 0) unit.Damage(amount, MessageType.Heal);
            else unit.Damage(-amount, MessageType.Normal);
            return true;
        }

        public override string ToString() => $"HP {value:+#;-#;0}";
    }
}
