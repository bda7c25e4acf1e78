/*
 * Makes a character use an item from the inventory. It resolves the character's info either
 * directly for the player or through the NPC's exterior data and record.
 */
using Fenratro.Data;
using Fenratro.Utility;

namespace Fenratro.Flow
{
	[MenuOrder(2087)]
	[Description("動作/NPC 設定/NPC使用道具")]
	public class SetNpcEquip : GameAction
	{
		[InputField("NPC編號")]
		public string NpcId;

		[InputField("道具編號")]
		public string propsId;

		public override bool GetValue()
		{
			if (!UnityEngine.Application.isPlaying || NpcId.IsNullOrEmpty())
				return false;

			Props props = Game.Data.Get<Props>(propsId);
            // Any id containing the player key is treated as the player, and its character info is
            // looked up directly by that id.
            if (NpcId.Contains(GameConfig.Player))
            {
				CharacterInfoData characterInfoData = Game.GameData.Character[NpcId];
				Game.GameData.Inventory.UseProps(propsId, characterInfoData);
			}
			else
            {
				Npc npc = Game.Data.Get<Npc>(NpcId);
				CharacterExteriorData characterExteriorData = Game.GameData.Exterior[npc.ExteriorId];
				// An InfoId on the exterior data takes precedence over the NPC's own
				// CharacterInfoId, matching where the info-changing action writes.
				if (characterExteriorData != null && !characterExteriorData.InfoId.IsNullOrEmpty())
                {
					CharacterInfoData characterInfoData = Game.GameData.Character[characterExteriorData.InfoId];
					Game.GameData.Inventory.UseProps(propsId, characterInfoData);
				}
				else
                {
					CharacterInfoData characterInfoData = Game.GameData.Character[npc.CharacterInfoId];
					Game.GameData.Inventory.UseProps(propsId, characterInfoData);
				}
			}
			return true;
		}

		public override string ToString()
		{
			return $"Npc : {NpcId} 使用道具 : {propsId}";
		}
	}
}
