namespace Fenratro.Manager
{
    /// <summary>
    /// Stage of a round: its opening events, the free time after them.
    /// </summary>
    public enum TimeStage
    {
        [DisplayName("無")] None = 0,
        [DisplayName("開始")] Begin = 1,
        [DisplayName("自由")] Free = 2
    }
}
