using Fenratro.Data;

namespace Fenratro.Flow
{
	/// <summary>
	/// Runs the rewards of a row of the Reward table.
	/// </summary>
	[MenuOrder(2088)]
	[Description("動作/執行獎勵")]
	public class RewardAction : GameAction
	{
		[InputField("獎勵編號", required = true)]
		public string Rewardid;

		/// <summary>
		/// False when the table has no such reward.
		/// </summary>
		public override bool GetValue()
		{
			Reward reward = Game.Data?.Get<Reward>(Rewardid);
			if (reward == null)
				return false;
			reward.GetValue();
			return true;
		}

		public override string ToString()
		{
			return $"執行獎勵 : {Rewardid}";
		}
	}
}
