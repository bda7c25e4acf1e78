using System;

namespace Fenratro.Events
{
    /// <summary>
    /// Receives events from the router, whatever their type.
    /// </summary>
    public interface IEventListener
    {
        void OnEvent(EventArgs e);
    }

    /// <summary>
    /// Marks a listener of events of type T; the router registers it for each such interface.
    /// </summary>
    public interface IEventListener<T> where T : EventArgs
    {
        void OnEvent(T e);
    }
}
