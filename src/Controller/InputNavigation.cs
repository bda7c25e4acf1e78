using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Fenratro.Controller
{
    /// <summary>
    /// One entry that an InputSelectable moves between by keys. Selecting it sends the select
    /// events to its object (and deselect to the one left); Submit submits it, Cancel cancels.
    /// A direction key that comes while it is selected also goes to its KeyDown listeners (a
    /// slider steps its value by it).
    /// </summary>
    public class InputNavigation : MonoBehaviour
    {
        [System.Serializable]
        public class KeyEvent : UnityEvent<Key> { }

        public KeyEvent KeyDown = new KeyEvent();

        public InputNavigation Up;
        public InputNavigation Down;
        public InputNavigation Left;
        public InputNavigation Right;

        public InputNavigation Find(Direction direction)
        {
            switch (direction)
            {
                case Direction.Up: return Up;
                case Direction.Down: return Down;
                case Direction.Left: return Left;
                default: return Right;
            }
        }

        public void OnSelect()
        {
            var eventSystem = EventSystem.current;
            if (eventSystem != null)
                eventSystem.SetSelectedGameObject(gameObject);
            ExecuteEvents.Execute(gameObject, new BaseEventData(eventSystem), ExecuteEvents.selectHandler);
        }

        public void OnDeselect()
        {
            ExecuteEvents.Execute(gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.deselectHandler);
        }

        public void OnSubmit()
        {
            ExecuteEvents.Execute(gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
        }

        public void OnCancel()
        {
            ExecuteEvents.Execute(gameObject, new BaseEventData(EventSystem.current), ExecuteEvents.cancelHandler);
        }
    }
}
