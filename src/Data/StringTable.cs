using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// The texts the forms show, by key (StringTable.txt).
    /// </summary>
    public class StringTable : Item
    {
        [FieldOrder(10)]
        [DisplayName("文字")]
        public string Text { get; set; } = string.Empty;

        public override string ToString() => Text;
    }
}
