using System.Collections.Generic;
using System.Linq;
using FileHelpers;

namespace Fenratro.Data.Converter
{
    /// <summary>
    /// A character's learned skills, "(Column, SkillId, Level)(...)"; Column is a SkillColumn name
    /// (None when the skill sits in no column).
    /// </summary>
    public class CharacterSkillListConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            return CellParser.Groups(from).Select(x => new CharacterSkill
            {
                Column = EnumConverter<SkillColumn>.Parse(x[0]),
                Id = x[1],
                Level = x.Length > 2 ? int.Parse(x[2]) : 1
            }).ToList();
        }

        public override string FieldToString(object from)
        {
            var list = from as List<CharacterSkill> ?? new List<CharacterSkill>();
            return CellParser.Join(list.Select(x => new object[] { x.Column, x.Id, x.Level }));
        }
    }

    /// <summary>
    /// A character's learned mantras, "(MantraId, Level, IsWork)(...)"; IsWork is true for the one
    /// running.
    /// </summary>
    public class CharacterMantraListConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            return CellParser.Groups(from).Select(x => new CharacterMantra
            {
                Id = x[0],
                Level = x.Length > 1 ? int.Parse(x[1]) : 1,
                IsWork = x.Length > 2 && bool.Parse(x[2])
            }).ToList();
        }

        public override string FieldToString(object from)
        {
            var list = from as List<CharacterMantra> ?? new List<CharacterMantra>();
            return CellParser.Join(list.Select(x => new object[] { x.Id, x.Level, x.IsWork }));
        }
    }
}
