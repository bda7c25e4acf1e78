/*
 * Builds the team-member panel from GameData.Party. Each party id becomes a CharacterMapping, then
 * each mapping's exterior and character data are copied into a PartyInfo list for the view.
 */
using System.Collections.Generic;

using Fenratro.Data;

namespace Fenratro.UI
{
    public class CtrlTeamMember: CtrlFrom
    {
        UITeamMember view;

        public CtrlTeamMember(UITeamMember view)
        {
            this.view = view;
        }

        public void OnShow()
        {
            List<CharacterMapping> characterMapping = new List<CharacterMapping>();
            foreach (var id in GameData.Party)
            {
                var mapping = new CharacterMapping();
                // The player id serves as its own info and exterior key, while NPCs take both keys
                // from their Npc record. An id with no Npc is logged and left out of the panel.
                if (id == GameConfig.Player)
                {
                    mapping.Id = mapping.InfoId = mapping.ExteriorId = id;
                }
                else
                {
                    Npc cid = Data.Get<Npc>(id);
                    if (cid == null)
                    {
                        Logger.Log($"找不到ID: {id}的的NPC, 請檢查{DataLocation.Npc}.txt");
                        continue;
                    }
                    mapping.Id = id;
                    mapping.InfoId = cid.CharacterInfoId;
                    mapping.ExteriorId = cid.ExteriorId;
                }
                characterMapping.Add(mapping);
            }
            UpdateProperty(characterMapping);
        }

        /// <summary>
        /// Takes the portrait and full name from the exterior record, and reads HP and MP with
        /// their maximums from the character's property table.
        /// </summary>
        void UpdateProperty(List<CharacterMapping> characterMapping)
        {
            List<PartyInfo> partyInfos = new List<PartyInfo>();

            foreach (var mapping in characterMapping)
            {
                var character = GameData.Character[mapping.InfoId];
                var exterior = GameData.Exterior[mapping.ExteriorId];
                PartyInfo partyInfo = new PartyInfo();

                partyInfo.Protrait = exterior.Protrait;
                partyInfo.Element = character.Element;
                partyInfo.FullName = exterior.SurName + exterior.Name;

                partyInfo.Hp = character.Property[CharacterProperty.HP].Value;
                partyInfo.MaxHp = character.Property[CharacterProperty.Max_HP].Value;
                partyInfo.Mp = character.Property[CharacterProperty.MP].Value;
                partyInfo.MaxMp = character.Property[CharacterProperty.Max_MP].Value;
                partyInfos.Add(partyInfo);
            }
            view.UpdateProperty(partyInfos);
        }
    }

    /// <summary>
    /// Display data for one member; FullName is the surname followed by the name.
    /// </summary>
    public class PartyInfo
    {
        public string Protrait;
        public Element Element;
        public string FullName;
        public float Hp;
        public float MaxHp;
        public float Mp;
        public float MaxMp;
    }
}
