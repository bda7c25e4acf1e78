// Stand-in for Unity's ScrollRect (UnityEngine.UI): holds the content it scrolls and how the
// content may move; the mouse wheel (OnScroll) moves the content by its delta times the
// sensitivity, as Unity's does, kept inside the view (content anchored at the view's top left)
// unless unrestricted: an elastic list is where it settles at once.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IScrollHandler
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }

        public RectTransform content;
        public MovementType movementType = MovementType.Elastic;
        public float scrollSensitivity = 1f;

        public void OnScroll(PointerEventData data)
        {
            if (!IsActive() || content == null) return;
            Vector2 position = content.anchoredPosition + new Vector2(data.scrollDelta.x * scrollSensitivity, -data.scrollDelta.y * scrollSensitivity);
            if (movementType != MovementType.Unrestricted)
            {
                Vector2 over = content.rect.size - ((RectTransform)transform).rect.size;
                position = new Vector2(Mathf.Clamp(position.x, Mathf.Min(0, -over.x), 0), Mathf.Clamp(position.y, 0, Mathf.Max(0, over.y)));
            }
            content.anchoredPosition = position;
        }
    }
}
