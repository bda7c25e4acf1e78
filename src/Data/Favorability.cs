using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// The text of a favorability rank of a character, keyed "rankprz{character}_{rank}".
    /// </summary>
    public class Favorability : Item
    {
        [FieldOrder(10)]
        [DisplayName("描述")]
        public string Description { get; set; } = string.Empty;
    }
}
