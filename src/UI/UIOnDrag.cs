/*
 * Forwards each drag event on this object to the onDrag callback, and does nothing when no
 * callback is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace Fenratro.UI
{
	public class UIOnDrag : MonoBehaviour, IDragHandler
	{
		public System.Action<PointerEventData> onDrag;

		public void OnDrag(PointerEventData eventData)
		{
			if (onDrag != null)
			{
				onDrag(eventData);
			}
		}
	}
}
