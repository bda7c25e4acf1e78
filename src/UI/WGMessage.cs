/*
 * Displays one dialogue line from a MessageInfo: the speaker's name, a half portrait and the
 * message text.
 */
namespace Fenratro.UI
{
    using Fenratro.Utility;
    using UnityEngine;

    public class WGMessage : UIWidget
    {
        [SerializeField]
        private WGText talkerName = null;

        [SerializeField]
        private WGImage talkerProtrait = null;

        [SerializeField]
        private WGText message = null;

        private Controller.InputSelectable selectable = null;

        /// <summary>
        /// Looked up with GetComponent on first access and cached after that.
        /// </summary>
        public Controller.InputSelectable Selectable
        {
            get
            {
                if (selectable == null)
                    selectable = GetComponent<Controller.InputSelectable>();

                return selectable;
            }
        }
        public void UpdateWidget(MessageInfo info)
        {
            talkerName.Text = info.FullName;
            talkerProtrait.Sprite = info.HalfProtrait;
            message.Text = info.Message;

            // A null portrait hides the image object instead of showing an empty image.
            if (info.HalfProtrait != null)
            {
                talkerProtrait.gameObject.SetActive(true);
            }
            else
            {
                talkerProtrait.gameObject.SetActive(false);
            }

        }
    }
}
