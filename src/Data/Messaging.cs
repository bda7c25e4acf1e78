using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// A message a round sends to the player's phone: who sends it and what it says.
    /// </summary>
    public class Messaging : Item
    {
        [FieldOrder(10)]
        [DisplayName("發訊者編號")]
        public string SenderId { get; set; } = string.Empty;

        [FieldOrder(20)]
        [DisplayName("訊息")]
        public string Message { get; set; } = string.Empty;
    }
}
