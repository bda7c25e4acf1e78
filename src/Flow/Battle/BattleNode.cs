using Newtonsoft.Json;

namespace Fenratro.Flow.Battle
{
    /// <summary>
    /// A node of a battle graph: it gives a Status and reaches the battle through the graph's
    /// "WuxiaBattleManager" variable, which the battle sets before it runs the graph.
    /// </summary>
    public abstract class BattleNode : OutputNode<Status>
    {
        [JsonIgnore]
        public global::Fenratro.Battle.WuxiaBattleManager WuxiaBattleManager
        {
            get { return Graph?.GetVariable<global::Fenratro.Battle.WuxiaBattleManager>("WuxiaBattleManager"); }
        }
    }

    /// <summary>
    /// A battle condition: Success when it holds, Failure when not, Error when it cannot be told.
    /// </summary>
    public abstract class ConditionNode : BattleNode
    {
        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
