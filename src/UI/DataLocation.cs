namespace Fenratro.UI
{
    /// <summary>
    /// The tables that the forms name in their messages about missing rows.
    /// </summary>
    public enum DataLocation
    {
        Npc,
        Adjustment,
    }
}
