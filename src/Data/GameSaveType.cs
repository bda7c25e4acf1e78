namespace Fenratro.Data
{
    /// <summary>
    /// Kinds of save slot; each has its own file extension.
    /// </summary>
    public enum GameSaveType
    {
        Manual,
        Auto,
    }
}
