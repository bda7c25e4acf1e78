namespace Fenratro.Features
{
    /// <summary>
    /// Shows or hides every billboard of the world at once.
    /// </summary>
    public interface IBillboardManager
    {
        bool Visible { get; set; }
    }
}
