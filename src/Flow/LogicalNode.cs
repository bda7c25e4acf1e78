using System;
using System.Collections.Generic;

namespace Fenratro.Flow
{
	/// <summary>
	/// The root of a graph: runs its inputs in order and gives true when every condition and
	/// action among them gave true. A RunnableAction is started and the inputs after it run only
	/// once it has completed.
	/// </summary>
	[Description("流程控制/依序執行")]
	public class LogicalNode : OutputNode<bool>
	{
		[Argument("輸入")]
		public List<FlowNode> inputListNode = new List<FlowNode>();

		public override bool GetValue()
		{
			return Run(null);
		}

		/// <summary>
		/// Runs the inputs; onCompleted is called after the last one has finished, which may be
		/// after this returns. The result covers the inputs that finished before it returned.
		/// </summary>
		public bool Run(Action onCompleted)
		{
			return RunFrom(0, onCompleted);
		}

		private bool RunFrom(int index, Action onCompleted)
		{
			bool result = true;
			for (int i = index; i < inputListNode.Count; i++)
			{
				FlowNode node = inputListNode[i];
				if (node == null)
					continue;

				if (node is RunnableAction action)
				{
					// Some actions report completion more than once; only the first continues.
					bool completed = false, starting = true, completedInStart = false;
					int next = i + 1;
					action.onCompleted = () =>
					{
						if (completed) return;
						completed = true;
						if (starting) completedInStart = true;
						else RunFrom(next, onCompleted);
					};
					action.Start();
					starting = false;
					if (!completedInStart)
						return result;
					continue;
				}

				result &= IsTrue(node.GetOutput());
			}

			onCompleted?.Invoke();
			return result;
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

		public override string ToString()
		{
			return string.Join("\n", inputListNode);
		}
	}
}
