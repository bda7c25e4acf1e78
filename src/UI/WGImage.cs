using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// Image widget that hides itself when given no sprite.
    /// </summary>
    public class WGImage : WGGraphic
    {
        [SerializeField]
        private Image image;

        protected override Graphic graphic => image;

        /// <summary>
        /// Falls back to the first child Image when none is assigned.
        /// </summary>
        protected override void Awake()
        {
            if (image == null)
                image = GetComponentInChildren<Image>();
        }

        /// <summary>
        /// A null sprite hides the widget, any other shows it.
        /// </summary>
        public Sprite Sprite
        {
            get { return image.sprite; }
            set
            {
                image.sprite = value;
                if (value == null)
                    Hide();
                else
                    Show();
            }
        }
    }
}
