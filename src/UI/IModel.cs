namespace Fenratro.UI
{
    /// <summary>
    /// A model that tells its registered views what changed.
    /// </summary>
    public interface IModel
    {
        void RegisteredView(IView view);

        void UnRegisteredView(IView view);
    }
}
