/*
 * Points an NPC at a different character info id, writing it both to the NPC record and to that
 * NPC's exterior data so that either lookup route finds the new id.
 */
using Fenratro.Data;
using Fenratro.Utility;

namespace Fenratro.Flow
{
	[Description("動作/NPC 設定/修改NPC的CharacterInfo")]
	[MenuOrder(2086)]
	public class SetNpcChatacterInfoAction : GameAction
	{
		[InputField("NPC 編號")]
		public string NpcId;

		[InputField("ChatacterInfo 編號")]
		public string InfoId;

		public override bool GetValue()
		{
			// An empty NPC id or edit mode leaves the data untouched and reports false.
			if (!UnityEngine.Application.isPlaying || NpcId.IsNullOrEmpty())
				return false;

            Npc npc = Game.Data.Get<Npc>(NpcId);
            if (npc != null)
            {
                npc.CharacterInfoId = InfoId;
            }
            // The exterior data is updated too, since readers of the exterior's InfoId would
            // otherwise still see the old info.
            CharacterExteriorData characterExteriorData = npc != null ? Game.GameData.Exterior[npc.ExteriorId] : null;
            if(characterExteriorData != null)
            {
                characterExteriorData.InfoId = InfoId;
            }
			CharacterInfoData characterInfoData = Game.GameData.Character[InfoId];
			// Returns true even when no NPC was found and nothing changed.
			return true;
		}

		public override string ToString()
		{
			return $"修改Npc : {NpcId} 的角色資訊為 : {InfoId}";
		}
	}
}
