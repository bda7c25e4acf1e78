namespace Fenratro.UI
{
    /// <summary>
    /// The skill or mantra that the last nurturance order trained and the experience it gained,
    /// for the strings that mention them.
    /// </summary>
    public static class NutruanceAddInfo
    {
        public static string Name;

        public static int Value;
    }
}
