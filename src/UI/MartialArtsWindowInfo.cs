using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// What the martial-arts window lists: the skills or the mantras a character has learned.
    /// </summary>
    public class MartialArtsWindowInfo
    {
        public enum ListType
        {
            Skill = 0,
            Mantra = 1,
        }

        public ListType Type;

        public CharacterMapping Mapping;

        public List<SkillData> Skills = new List<SkillData>();

        public List<MantraData> Mantras = new List<MantraData>();
    }
}
