namespace Fenratro.UI
{
    /// <summary>
    /// A view that a model or controller refreshes by the name of what changed.
    /// </summary>
    public interface IView
    {
        void UpdateView(object sender, string name);
    }
}
