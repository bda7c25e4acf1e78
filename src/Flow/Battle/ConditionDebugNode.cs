/*
 * Returns the configured status unchanged, so a branch can be forced to any Status while testing.
 */
namespace Fenratro.Flow.Battle
{
    [DescriptionAttribute("除錯用/條件")]
    public class ConditionDebugNode : ConditionNode
    {
        [InputField("回傳狀態")]
        public Status status = Status.Success;

        public override Status GetValue() => status;

        public override string ToString() => $"ConditionDebugNode : " + status;
    }
}
