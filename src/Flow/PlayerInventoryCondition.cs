/*
 * Condition that compares the player's inventory count of one item using the base comparator's
 * rule.
 */
using Fenratro.Utility;

namespace Fenratro.Flow
{
	[MenuOrder(1180)]
	[Description("條件/檢查 Player 背包")]
	public class PlayerInventoryCondition : Comparator
	{
		[InputField("Props編號")]
		public string id;

		public override bool GetValue()
		{
			// Returns false when not playing or when no item id is set, without consulting the
			// inventory.
			if (!UnityEngine.Application.isPlaying || string.IsNullOrEmpty(id))
				return false;

			var value = Game.GameData.Inventory.PropsCount(id);
			return Execute(value);
		}

		public override string ToString()
		{
			return string.Format("檢查道具{0}的數量{1}",id,base.ToString());
		}
	}
}
