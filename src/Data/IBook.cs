namespace Fenratro.Data
{
    /// <summary>
    /// A book the player reads: its id, the reads done, and whether it is finished.
    /// </summary>
    public interface IBook
    {
        string Id { get; set; }

        int CurrentReadTime { get; set; }

        void AddReadTime();

        bool CheckReadFinish();
    }
}
