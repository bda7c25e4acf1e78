// Stand-in for Unity's LayoutUtility (UnityEngine.UI): the preferred size of a UI element, here
// its rectangle, or the height its Text needs when that is more.
namespace UnityEngine.UI
{
    public static class LayoutUtility
    {
        public static float GetPreferredWidth(RectTransform rect) => rect.rect.width;

        public static float GetPreferredHeight(RectTransform rect)
        {
            var text = rect.GetComponent<Text>();
            float height = rect.rect.height;
            return text != null ? Mathf.Max(height, text.preferredHeight) : height;
        }
    }
}
