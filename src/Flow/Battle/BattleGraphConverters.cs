using Fenratro.Data.Converter;

namespace Fenratro.Flow.Battle
{
    /// <summary>
    /// A cell holding a battle schedule graph.
    /// </summary>
    public class BattleBehaviourConverter : BaseFlowGraphConverter
    {
        protected override BaseFlowGraph CreateGraph() => new BattleBehaviourGraph();
    }

    /// <summary>
    /// A cell holding a buffer's effect graph.
    /// </summary>
    public class BufferBehaviourConverter : BaseFlowGraphConverter
    {
        protected override BaseFlowGraph CreateGraph() => new BufferBehaviourGraph();
    }
}
