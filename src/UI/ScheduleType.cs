namespace Fenratro.UI
{
    /// <summary>
    /// How much of the day a commission takes, as the Quest table's Schedule column holds it
    /// (its display name: 0 half a day, 1 a full day, 2 no time).
    /// </summary>
    public static class ScheduleType
    {
        public const int Half = 0;
        public const int Full = 1;
        public const int Null = 2;
    }
}
