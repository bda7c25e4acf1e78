/*
 * Decides whether a battle is lost or won. A battle is lost when no player unit is left alive,
 * when a lose condition that battle graphs register and drop by id while it runs is met, or when
 * the map's lose graph holds. It is won when the map's win graph holds or, with no win graph, when
 * no Enemy or Single unit is left alive. Once decided, Type is kept and every later check returns
 * it.
 */
using System.Collections.Generic;
using Fenratro.Data;
using Fenratro.Flow;

namespace Fenratro.Battle
{
    /// <summary>
    /// Decides a battle: the map's win and lose graphs, the lose conditions that battle graphs add
    /// while it runs, and, when the map has no graph, the fall of a whole side.
    /// </summary>
    public class WuxiaBattleWinLose
    {
        /// <summary>
        /// One registered lose condition; what Value1 and Value2 mean depends on Option.
        /// </summary>
        private class Condition
        {
            public string Id;
            public WinLoseOption Option;
            public string Value1;
            public string Value2;
        }

        private readonly WuxiaBattleManager manager;
        private readonly BaseFlowGraph winGraph;
        private readonly BaseFlowGraph loseGraph;
        private readonly List<Condition> loseNodes = new List<Condition>();

        public WinLoseType Type { get; set; } = WinLoseType.None;

        public WuxiaBattleWinLose(WuxiaBattleManager manager, BattleGrid grid)
        {
            this.manager = manager;
            winGraph = grid?.WinCondition;
            loseGraph = grid?.LoseCondition;
        }

        public void AddLoseNode(string id, WinLoseOption option, string value1, string value2)
        {
            // Registering an id again replaces the earlier condition.
            RemoveLoseNode(id);
            loseNodes.Add(new Condition() { Id = id, Option = option, Value1 = value1, Value2 = value2 });
        }

        public void RemoveLoseNode(string id) => loseNodes.RemoveAll(c => c.Id == id);

        /// <summary>
        /// Sets Type when the battle is decided; losing is checked first, so a battle that meets
        /// both is lost.
        /// </summary>
        public WinLoseType CheckWinLose(BattleEventToggleTime time)
        {
            if (Type != WinLoseType.None) return Type;
            if (IsLose()) Type = WinLoseType.Lose;
            else if (IsWin()) Type = WinLoseType.Win;
            return Type;
        }

        private bool IsLose()
        {
            if (manager.GetUnitCount(Faction.Player) == 0) return true;
            foreach (var c in loseNodes)
            {
                if (Check(c)) return true;
            }
            return Evaluate(loseGraph);
        }

        private bool IsWin()
        {
            if (winGraph != null) return Evaluate(winGraph);
            return manager.GetUnitCount(Faction.Enemy) == 0 && manager.GetUnitCount(Faction.Single) == 0;
        }

        private bool Evaluate(BaseFlowGraph graph)
        {
            if (graph == null) return false;
            // The manager is set as a graph variable before every evaluation, so graph nodes can
            // query the battle.
            graph.SetVariable("WuxiaBattleManager", manager);
            return graph.GetValue();
        }

        private bool Check(Condition c)
        {
            switch (c.Option)
            {
                case WinLoseOption.FactionExit:
                    // Value1 must be an integer, or int.Parse throws. Value2 lists cell numbers,
                    // and entries that are not numbers are skipped, so "12,x,15" checks cells 12
                    // and 15.
                    var faction = (Faction)int.Parse(c.Value1);
                    foreach (var tile in (c.Value2 ?? string.Empty).Split(','))
                    {
                        if (!int.TryParse(tile, out int number)) continue;
                        var cell = manager.GridGenerator.GetWuxiaCellByNumber(number);
                        if (cell != null && cell.Unit != null && cell.Unit.faction == faction) return true;
                    }
                    return false;
                case WinLoseOption.FactionDefeat:
                    return manager.GetUnitCount((Faction)int.Parse(c.Value1)) == 0;
                case WinLoseOption.UnitDead:
                    // Every listed id, trimmed, must be dead or absent: "a, b" is met only once
                    // both are.
                    foreach (var id in c.Value1.Split(','))
                    {
                        if (!manager.CheckDead(id.Trim())) return false;
                    }
                    return true;
                case WinLoseOption.TurnLimit:
                    // Met once the turn passes the limit, so "10" loses on turn 11; a Value1 that
                    // is not a number is never met.
                    return int.TryParse(c.Value1, out int turn) && manager.Turn > turn;
            }
            return false;
        }
    }
}
