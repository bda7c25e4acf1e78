using System.Collections.Generic;
using Fenratro.Data.Converter;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// A forge drawing (Forge.txt): the prop it makes, the smith level it needs and the materials
    /// it takes, "(PropsId, Amount)(...)"; its price is the prop's.
    /// </summary>
    public class Forge : Item
    {
        [FieldOrder(10)]
        [DisplayName("備註")]
        public string Remark { get; set; } = string.Empty;

        [FieldOrder(20)]
        [DisplayName("道具編號")]
        public string PropsId { get; set; } = string.Empty;

        [FieldOrder(30)]
        [DisplayName("鐵匠等級")]
        public int Level { get; set; } = 1;

        [FieldOrder(40)]
        [DisplayName("是否特殊")]
        public bool IsSpecial { get; set; }

        [FieldOrder(50)]
        [DisplayName("是否限制次數")]
        public bool IsRestrictionCount { get; set; }

        [FieldOrder(60)]
        [DisplayName("材料")]
        [FieldConverter(typeof(BattleDropPropListConverter))]
        public List<BattleDropProp> Materials { get; set; } = new List<BattleDropProp>();
    }
}
