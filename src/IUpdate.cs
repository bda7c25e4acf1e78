namespace Fenratro
{
    /// <summary>
    /// Receives the per-frame update.
    /// </summary>
    public interface IUpdate
    {
        void Update();
    }

    /// <summary>
    /// Holds the callbacks run once per frame.
    /// </summary>
    public interface IFrameUpdate
    {
        UpdaterManager.Updater Frame { get; }
    }

    /// <summary>
    /// Receives the fixed-step update.
    /// </summary>
    public interface IFixedUpdate
    {
        void FixedUpdate();
    }

    /// <summary>
    /// Receives the update that runs after every Update of the frame.
    /// </summary>
    public interface ILateUpdate
    {
        void LateUpdate();
    }
}
