using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    /// <summary>
    /// Touch area of a form or of the canvas: reports pointer presses on it, with the screen
    /// position and the button, and pointer movement over it.
    /// </summary>
    public class TouchController : UIBehaviour, IPointerDownHandler
    {
        public event Action<float, float, PointerEventData.InputButton> OnMouseDown;

        public event Action<float, float> OnMouseMove;

        private Vector3 lastMousePosition;

        public void OnPointerDown(PointerEventData eventData)
        {
            OnMouseDown?.Invoke(eventData.position.x, eventData.position.y, eventData.button);
        }

        /// <summary>
        /// Movement is reported once per frame in which the mouse position changed.
        /// </summary>
        private void Update()
        {
            Vector3 position = Input.mousePosition;
            if (position == lastMousePosition) return;
            lastMousePosition = position;
            OnMouseMove?.Invoke(position.x, position.y);
        }
    }
}
