using System.Collections.Generic;
using Fenratro.Data.Converter;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// An alchemy recipe (Alchemy.txt): the elixir it makes and the materials each one takes,
    /// "(PropsId, Amount)(...)"; its price is the elixir's.
    /// </summary>
    public class Alchemy : Item
    {
        [FieldOrder(10)]
        [DisplayName("備註")]
        public string Remark { get; set; } = string.Empty;

        [FieldOrder(20)]
        [DisplayName("丹藥編號")]
        public string PropsId { get; set; } = string.Empty;

        [FieldOrder(30)]
        [DisplayName("材料")]
        [FieldConverter(typeof(BattleDropPropListConverter))]
        public List<BattleDropProp> Materials { get; set; } = new List<BattleDropProp>();
    }
}
