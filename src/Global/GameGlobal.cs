namespace Fenratro.Global
{
    /// <summary>
    /// What the game is doing now, for the forms and states that behave differently then.
    /// </summary>
    public static class GameGlobal
    {
        /// <summary>
        /// A cinematic is playing (InCinematic).
        /// </summary>
        public static bool IsInCinematic { get; set; }

        /// <summary>
        /// The cinematic plays fast: talks go on by themselves.
        /// </summary>
        public static bool IsFastMovie { get; set; }

        /// <summary>
        /// A battle is on.
        /// </summary>
        public static bool IsInBattle { get; set; }
    }
}
