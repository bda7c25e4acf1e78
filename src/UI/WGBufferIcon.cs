/*
 * Buffer icon widget: it stores its id, shows a stack count taken from the string table, and shows
 * or hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGBufferIcon : UIWidget
    {
        public string bufferid { get; private set; }
        public Image Icon;
        [SerializeField]
        private Text Overlay;
        [SerializeField]
        private GameObject OverlayIcon;

        public void SetBufferId(string id)
        {
            bufferid = id;
        }
        /// <summary>
        /// Zero hides the overlay. Any other count builds a two-digit key and shows that string: 3
        /// gives "Repeat_03" and 12 gives "Repeat_12".
        /// </summary>
        public void SetBufferOverlay(int overlay)
        {
            string tableID = "";
            if (overlay == 0)
            {
                OverlayIcon.SetActive(false);
            }
            else
            {
                OverlayIcon.SetActive(true);
                tableID = string.Format("Repeat_{0:00}", overlay);
                Overlay.text = Data.Get<Fenratro.Data.StringTable>(tableID).Text;
            }
        }

        public void Close() {
            gameObject.SetActive(false);
        }
        /// <summary>
        /// A null sprite keeps the current one, but the icon is still activated.
        /// </summary>
        public void SetIcon(Sprite _icon)
        {
            if (_icon != null)
                Icon.sprite = _icon;
            gameObject.SetActive(true);
        }
    }
}
