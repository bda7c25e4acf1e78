namespace Fenratro.UI
{
    /// <summary>
    /// A controller bound to the view it drives.
    /// </summary>
    public interface IController
    {
        IView View { get; set; }
    }
}
