namespace Fenratro.Flow.Battle
{
    /// <summary>
    /// The effect graph of a buffer: its event nodes run at their timings on the unit that bears
    /// it, reaching the battle through the "WuxiaBattleManager" and "BufferInfo" variables.
    /// </summary>
    public class BufferBehaviourGraph : BaseFlowGraph
    {
    }
}
