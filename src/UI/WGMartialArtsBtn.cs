/*
 * Fills a martial-arts tab button with a name, icon and level taken from a MartialArtsInfo.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class MartialArtsInfo
    {
        public string Name;
        public Sprite Icon;
        public string Level;
    }

    public class WGMartialArtsBtn : WGTabBtn
    {
        [SerializeField]
        private WGText name;

        [SerializeField]
        private WGImage icon;

        [SerializeField]
        private WGText level;

        /// <summary>
        /// A null info hides the three child widgets but not the button itself. A non-null info
        /// fills them and shows the button.
        /// </summary>
        public void UpdateWidget(MartialArtsInfo martialArtsInfo)
        {
            if (martialArtsInfo != null)
            {
                name.Text = martialArtsInfo.Name;
                icon.Sprite = martialArtsInfo.Icon;
                level.Text = martialArtsInfo.Level;
                Show();
            }
            else
            {
                name.Hide();
                icon.Hide();
                level.Hide();
            }
        }
    }
}
