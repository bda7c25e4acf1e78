using Fenratro.Data;

namespace Fenratro.Flow
{
	/// <summary>
	/// Shows a drawing at the forge (ForgeManager.Show); it is new until looked at.
	/// </summary>
	[Description("動作/鍛造/開放圖譜")]
	public class ShowForgeAction : GameAction
	{
		[InputField("鍛造編號", required = true)]
		public string forgeId;

		/// <summary>
		/// False when the table has no such drawing.
		/// </summary>
		public override bool GetValue()
		{
			if (Game.Data?.Get<Forge>(forgeId) == null)
				return false;
			Game.GameData.Forge.Show(forgeId);
			return true;
		}
	}

	/// <summary>
	/// Teaches an alchemy recipe (AlchemyManager.Learn); it is new until looked at.
	/// </summary>
	[Description("動作/煉丹/習得丹方")]
	public class LearnAlchemyAction : GameAction
	{
		[InputField("丹方編號", required = true)]
		public string alchemyId;

		/// <summary>
		/// False when the table has no such recipe.
		/// </summary>
		public override bool GetValue()
		{
			if (Game.Data?.Get<Alchemy>(alchemyId) == null)
				return false;
			Game.GameData.Alchemy.Learn(alchemyId);
			return true;
		}
	}
}
