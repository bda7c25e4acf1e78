// Stand-in for Unity's BaseEventData and PointerEventData (UnityEngine.EventSystems): what an
// event carries to its handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public InputButton button;
        public Vector2 position;
        public int clickCount;
        public Vector2 scrollDelta;
    }
}
