namespace Fenratro.Flow.Battle
{
    /// <summary>
    /// A graph of battle nodes; its variables hold the battle's own flags.
    /// </summary>
    public class BattleBehaviourGraph : BaseFlowGraph
    {
    }
}
