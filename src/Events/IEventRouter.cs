using System;

namespace Fenratro.Events
{
    /// <summary>
    /// Sends events to the listeners registered for their type.
    /// </summary>
    public interface IEventRouter
    {
        void AddListener<T>(IEventListener<T> listener) where T : EventArgs;

        void RemoveListener<T>(IEventListener<T> listener) where T : EventArgs;

        void Send<T>(T e) where T : EventArgs;

        void Send<T>(T e, bool buffered) where T : EventArgs;

        void Update();
    }
}
