// Stand-in for Unity's Text (UnityEngine.UI): holds the string it shows and its font settings;
// its preferred height is worked out from the lines of the text.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public float lineSpacing = 1f;
        public TextAnchor alignment = TextAnchor.UpperLeft;

        /// <summary>
        /// The height the text needs: its lines (explicit breaks, and wrapping at the rectangle's
        /// width with characters about fontSize wide) times fontSize times the line spacing.
        /// </summary>
        public float preferredHeight
        {
            get
            {
                if (string.IsNullOrEmpty(text)) return 0f;
                RectTransform rt = rectTransform;
                float width = rt != null ? rt.rect.width : 0f;
                int perLine = width >= fontSize ? (int)(width / fontSize) : 0;
                int lines = 0;
                foreach (string line in text.Split('\n'))
                    lines += perLine == 0 ? 1 : System.Math.Max(1, (line.Length + perLine - 1) / perLine);
                return lines * fontSize * System.Math.Abs(lineSpacing);
            }
        }
    }
}
