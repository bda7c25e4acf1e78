using Fenratro.UI;

namespace Fenratro.Flow
{
	/// <summary>
	/// Opens the elective form for choosing a course; what follows it (in a cinematic or an
	/// event's graph) goes on once one is chosen.
	/// </summary>
	[Description("動作/開啟選修")]
	public class ElectiveAction : RunnableAction
	{
		public override bool GetValue()
		{
			UIElective view = Game.UI.Open<UIElective>();
			if (view == null)
				return false;
			view.SetIsViewMode(false);
			view.SetContinuationTalk(OnComplete);
			return true;
		}
	}
}
