/*
 * Tests read flow graphs from a props row's condition cell and from a literal string, then
 * evaluate them against a fresh Game.GameData. Each test replaces Game.GameData, so the graph
 * reads and writes only that state.
 */
using Fenratro.Data;
using Fenratro.Data.Converter;
using Fenratro.Flow;
using Fenratro.Resource;
using Xunit;

namespace Fenratro.Tests
{
    /// <summary>
    /// Flow graphs read from table cells: a condition follows the game state, an action graph
    /// changes it.
    /// </summary>
    public class FlowTests
    {
        [Fact]
        public void PropConditionFromTableFollowsTheMap()
        {
            Game.GameData = new GameData();
            // Tables come from the built-in provider, with no scene needed.
            var data = new DataManager(new BuiltinResourceProvider(null));
            BaseFlowGraph condition = data.Get<Props>("pb0001").Condition;

            Game.GameData.MapId = "S0202";
            // The graph is evaluated again on each GetValue, so changing MapId changes the result.
            Assert.True(condition.GetValue<bool>());
            Game.GameData.MapId = "S0605";
            Assert.False(condition.GetValue<bool>());
        }

        [Fact]
        public void ActionGraphRunsItsActionsInOrder()
        {
            Game.GameData = new GameData();
            int before = Game.GameData.Money;
            var graph = BaseFlowGraphConverter.Parse<BaseFlowGraph>(
                "AddMoneyAction(5); ForLoopAction(AddNode<int>(1, 2), ValueNode(i), AddMoneyAction(10))");

            Assert.True(graph.GetValue());
            // AddNode gives 1 + 2 = 3 passes of 10, plus the first 5, for 35.
            Assert.Equal(before + 35, Game.GameData.Money);
            // The loop variable is left at its last value, 2, after passes 0, 1 and 2.
            Assert.Equal(2, graph.GetVariable<int>("i"));
        }
    }
}
