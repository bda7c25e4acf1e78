// Stand-in for Unity's ScrollRect (UnityEngine.UI): holds the content it scrolls and how the
// content may move; nothing scrolls without a pointer.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }

        public RectTransform content;
        public MovementType movementType = MovementType.Elastic;
    }
}
