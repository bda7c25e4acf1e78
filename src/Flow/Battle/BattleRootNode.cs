using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro.Flow.Battle
{
    /// <summary>
    /// Root of a battle schedule: its event nodes, each run at its moment of the battle.
    /// </summary>
    [Description("戰鬥/排程")]
    public class BattleRootNode : LogicalNode
    {
        [Argument("事件")]
        public List<BattleEventNode> child = new List<BattleEventNode>();

        public override bool GetValue() => true;
    }

    /// <summary>
    /// A scripted event of a battle: at its moment, when its conditions hold, the battle machine
    /// waits in OnEvent while its actions run in order, and goes on when they are done. It runs
    /// once unless repeat is set.
    /// </summary>
    [Description("戰鬥/事件")]
    public class BattleEventNode : LogicalNode
    {
        [InputField("時機")]
        public BattleEventToggleTime eventType;

        [InputField("優先權(0~3)")]
        public int priority;

        [InputField("可重複")]
        public bool repeat = false;

        private bool done;

        public void OnEvent()
        {
            if (done && !repeat) return;
            var manager = Graph?.GetVariable<global::Fenratro.Battle.WuxiaBattleManager>("WuxiaBattleManager");
            var fsm = manager != null ? manager.BattleFSM : null;
            if (fsm == null) return;

            var actions = new List<FlowNode>();
            foreach (var node in inputListNode)
            {
                if (node == null) continue;
                if (node is ActionNode) actions.Add(node);
                else if (!IsTrue(node.GetOutput())) return;
            }
            done = true;

            fsm.SendEvent("ONEVENT");
            RunActions(actions, fsm);
        }

        /// <summary>
        /// The actions start on a later frame, once the state that raised the event has seen that
        /// the battle waits in OnEvent and has returned.
        /// </summary>
        private async void RunActions(List<FlowNode> actions, global::Fenratro.FSM.Battle.BattleStateMachine fsm)
        {
            await 0;
            var run = new LogicalNode { inputListNode = actions, Graph = Graph };
            run.Run(() => (fsm.CurrentState as global::Fenratro.FSM.Battle.OnEvent)?.OnEventFinish());
        }

        private static bool IsTrue(object value)
        {
            switch (value)
            {
                case bool b: return b;
                case Status s: return s == Status.Success;
                default: return value != null;
            }
        }
    }
}
