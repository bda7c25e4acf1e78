/*
 * Message window that shows its first OpenWindow argument as the message text, after the base
 * window setup.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class UIMessageWindow : UICommonWindow
    {
        [SerializeField]
        private WGText message;
        public override void OpenWindow(params object[] obj)
        {
            base.OpenWindow(obj);
            string m = obj[0] as string;
            message.Text = m;
        }
    }
}
