using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// Marquee text: each message replaces the last one and starts again from the top of its
    /// area.
    /// </summary>
    public class WGPaoMaDengText : UIWidget
    {
        [SerializeField]
        private Text text;

        protected override void Awake()
        {
            if (text == null)
                text = GetComponentInChildren<Text>();
        }

        /// <summary>
        /// Shows the message from its start.
        /// </summary>
        public void AddMessage(string message)
        {
            text.text = message;
            text.rectTransform.anchoredPosition = Vector2.zero;
            Show();
        }
    }
}
