namespace Fenratro.UI
{
    /// <summary>
    /// How much of the day a commission takes, as the Quest table's Schedule column holds it.
    /// </summary>
    public static class ScheduleType
    {
        public const int Null = 0;
        public const int Half = 1;
        public const int Full = 2;
    }
}
