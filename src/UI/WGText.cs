/*
 * Text widget whose setter also controls visibility: null or empty text hides it, and any other
 * text shows it.
 */
using UnityEngine;
using UnityEngine.UI;
using Fenratro.Utility;

namespace Fenratro.UI
{
    public class WGText : WGGraphic
    {
        [SerializeField]
        private Text text;

        protected override Graphic graphic => text;

        protected override void Awake()
        {
            // When no Text is assigned in the inspector, the first Text found among its children
            // is used.
            if (text == null)
                text = GetComponentInChildren<Text>();
        }

        public string Text
        {
            set
            {
                // The text is written even when hiding, so a hidden widget holds the empty value.
                text.text = value;
                if (value.IsNullOrEmpty())
                {
                    Hide();
                }
                else
                {
                    Show();
                }
            }
        }
    }
}
