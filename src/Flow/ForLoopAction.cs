/*
 * Runs a linked action a counted number of times, writing the zero-based pass index into an
 * optional counter node before each pass.
 */
namespace Fenratro.Flow
{
	[Description("流程控制/For 迴圈")]
	public class ForLoopAction : ActionNode
	{
		[Argument("執行次數")]
		public OutputNode<int> countNode;

		[Argument("<計數器")]
		public ValueNode<int> counterNode;

		[Argument("動作")]
		public ActionNode actionNode;

		public override bool GetValue()
		{
			// The count and the action are required and cause a false result when missing; the
			// counter is optional.
			if (countNode == null || actionNode == null)
				return false;

			// The count node is read again before every pass, so a count that changes during the
			// loop changes how many passes run. A count of 0 or less runs nothing but still
			// returns true.
			for (int i = 0; i < countNode.GetValue(); i++)
			{
				if (counterNode != null)
					counterNode.value = i;
				actionNode.GetValue();
			}

			return true;
		}
	}
}
