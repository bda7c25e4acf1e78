/*
 * Declares a serializable UnityEvent that takes a GameObject and the data for an actor position
 * change (actor, position, direction). It also declares an abstract map listener for those
 * changes, which exposes enter and leave events typed by T for subclasses to raise.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Fenratro.Events
{
    [Serializable]
    public class GameObjectEvent : UnityEvent<GameObject>
    { }


    public class ActorPositionChangeEventArgs : EventArgs
    {
        public GameObject Actor { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Direction { get; set; }
    }


    public abstract class MapEventHandler<T> : GlobalEventHandler<ActorPositionChangeEventArgs>
    {
        public event Action<T> ItemEnter;
        public event Action<T> ItemLeave;

        public MapEventHandler(EventRouter router) : base(router) { }

        /// <summary>
        /// Raises ItemEnter only when it has subscribers; OnItemLeave does the same for ItemLeave.
        /// </summary>
        protected virtual void OnItemEnter(T item)
        {
            if (ItemEnter != null)
            {
                ItemEnter(item);
            }
        }

        protected virtual void OnItemLeave(T item)
        {
            if (ItemLeave != null)
            {
                ItemLeave(item);
            }
        }
        // 提供子類添加自己想要在編輯器時里面顯示的內容
        public virtual void OnDrawGizmos() { }
    }
}
