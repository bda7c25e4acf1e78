/*
 * Button that relays EventSystem pointer, selection, submit and cancel callbacks to UnityEvents
 * assigned in the inspector, each carrying the event data. All pointer events are dropped while
 * the system cursor is hidden. Select, deselect, submit and cancel are always relayed, so
 * navigation input still reaches listeners. A right-button click never raises PointerClick.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGBtn : UIWidget,
                        IPointerEnterHandler,
                        IPointerExitHandler,
                        IPointerDownHandler,
                        IPointerClickHandler,
                        IPointerUpHandler,
                        ISelectHandler,
                        IDeselectHandler,
                        ISubmitHandler,
                        ICancelHandler
    {
        /// <summary>
        /// A concrete serializable subclass is needed because Unity's serializer cannot show a
        /// generic UnityEvent&lt;T&gt; field in the inspector.
        /// </summary>
        [System.Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public TriggerEvent PointerEnter;
        public TriggerEvent PointerExit;
        public TriggerEvent PointerClick;
        public TriggerEvent PointerDown;
        public TriggerEvent PointerUp;
        public TriggerEvent Select;
        public TriggerEvent Deselect;
        public TriggerEvent Submit;
        public TriggerEvent Cancel;

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            // With the cursor hidden, stray pointer hits are not reported.
            if (!UnityEngine.Cursor.visible) return;
            PointerEnter?.Invoke(eventData);
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            if (!UnityEngine.Cursor.visible) return;
            PointerExit?.Invoke(eventData);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!UnityEngine.Cursor.visible) return;
            PointerDown?.Invoke(eventData);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (!UnityEngine.Cursor.visible) return;
            PointerUp?.Invoke(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!UnityEngine.Cursor.visible) return;
            // Right clicks are filtered out; left and middle clicks pass through.
            if (eventData.button == PointerEventData.InputButton.Right) return;
            PointerClick?.Invoke(eventData);
        }

        /// <summary>
        /// The navigation and submit events have no cursor check.
        /// </summary>
        public virtual void OnSelect(BaseEventData eventData) => Select?.Invoke(eventData);
        public virtual void OnDeselect(BaseEventData eventData) => Deselect?.Invoke(eventData);
        public virtual void OnSubmit(BaseEventData eventData) => Submit?.Invoke(eventData);
        public virtual void OnCancel(BaseEventData eventData) => Cancel?.Invoke(eventData);
    }
}
