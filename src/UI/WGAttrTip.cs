using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Tip box that describes the attribute under the cursor.
    /// </summary>
    public class WGAttrTip : UIWidget
    {
        [SerializeField]
        private WGText text;

        public void ShowTip(string description)
        {
            text.Text = description;
            Show();
        }

        public void HideTip() => Hide();
    }
}
