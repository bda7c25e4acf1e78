using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro.Flow.Battle
{
    /// <summary>
    /// Root of a buffer's effect graph: its event nodes, each run at its timing.
    /// </summary>
    [Description("狀態/效果")]
    public class BufferRootNode : LogicalNode
    {
        [Argument("事件")]
        public List<BufferEventNode> child = new List<BufferEventNode>();

        public override bool GetValue() => true;
    }

    /// <summary>
    /// What a buffer does at one timing: when its conditions hold, its actions run in order.
    /// </summary>
    [Description("狀態/事件")]
    public class BufferEventNode : LogicalNode
    {
        [InputField("時機")]
        public BufferTiming eventType;

        public void OnEvent()
        {
            var actions = new List<FlowNode>();
            foreach (var node in inputListNode)
            {
                if (node == null) continue;
                if (node is ActionNode) actions.Add(node);
                else if (node.GetOutput() is Status s && s != Status.Success) return;
                else if (node.GetOutput() is bool b && !b) return;
            }
            new LogicalNode { inputListNode = actions, Graph = Graph }.GetValue();
        }
    }
}
