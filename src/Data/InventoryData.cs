namespace Fenratro.Data
{
    /// <summary>
    /// How many of a prop the player holds, and whether it is new since last looked at.
    /// </summary>
    public class InventoryData
    {
        public int Count { get; set; }

        public bool IsNew { get; set; }
    }
}
