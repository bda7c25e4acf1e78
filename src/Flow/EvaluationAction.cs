using System.Collections.Generic;
using System.Linq;
using Fenratro.UI;

namespace Fenratro.Flow
{
	/// <summary>
	/// Ends a cinematic with the evaluation of a quest: each point passes when its node gives
	/// true, and the movie, when one is named, plays after the form closes.
	/// </summary>
	[Description("動作/開啟評價")]
	public class EvaluationAction : GameAction
	{
		[InputField("評價編號 (任務編號)", required = true)]
		public string evaluationId;

		[Argument("評價項目")]
		public List<OutputNode<bool>> points = new List<OutputNode<bool>>();

		[InputField("接續演出編號")]
		public string movieId;

		public override bool GetValue()
		{
			// The points are read before the form opens, which ends the cinematic.
			bool[] results = points.Select(point => point != null && point.GetValue()).ToArray();
			UIEvaluation view = Game.UI.Open<UIEvaluation>();
			if (view == null)
				return false;
			view.SetMovieId(movieId);
			view.SetEvaluation(evaluationId, results);
			return true;
		}
	}
}
