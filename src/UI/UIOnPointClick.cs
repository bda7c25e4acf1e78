/*
 * Forwards Unity pointer clicks on this object to the assignable onClick delegate. A click does
 * nothing when the delegate is unset.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenratro.UI
{
    public class UIOnPointClick : MonoBehaviour, IPointerClickHandler
    {
        public Action<PointerEventData> onClick;

        public void OnPointerClick(PointerEventData eventData)
        {
            onClick?.Invoke(eventData);
        }
    }
}
