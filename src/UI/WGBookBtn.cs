/*
 * Scroll-list button for a book item. UpdateWidget reads a BookItemInfo from its first argument.
 * It tints the icon, the name and the difficulty icons with the pass colours or the single fail
 * colour, shows as many difficulty icons as the Difficult value, toggles the sign and then shows
 * the button. A null argument array hides the button. Icon, name, difficulty list and sign are
 * each skipped when not assigned.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class WGBookBtn : WGTabBtn, IScrollItme
    {

        /// <summary>
        /// 經書圖示
        /// </summary>
        [SerializeField] protected WGImage itemIcon;

        /// <summary>
        /// 經書名稱
        /// </summary>
        [SerializeField] protected WGText itemName;

        /// <summary>
        /// 經書難度圖示
        /// </summary>
        [SerializeField] protected System.Collections.Generic.List<WGImage> difficultIcons;

        [SerializeField] protected Color iconConditionPass;
        [SerializeField] protected Color nameConditionPass;
        [SerializeField] protected Color difficultIconPass;
        [SerializeField] protected Color conditionFail;

        /// <summary>
        /// 標記
        /// </summary>
        [SerializeField] protected GameObject sign;

        public virtual void UpdateWidget(params object[] obj)
        {
            if (obj != null)
            {
                // Only the first argument is read; any further arguments are ignored.
                var info = obj[0] as BookItemInfo;

                Color iconColor, nameColor, difficultIconColor;
                if (info.IsConditionPass)
                {
                    iconColor = iconConditionPass;
                    difficultIconColor = difficultIconPass;
                    nameColor = nameConditionPass;
                }
                else
                {
                    // A failed condition paints the icon, the name and the difficulty icons with
                    // one shared colour.
                    nameColor = difficultIconColor = iconColor = conditionFail;
                }

                if (itemIcon != null)
                {
                    itemIcon.Color = iconColor;
                    itemIcon.Sprite = info.ItemIcon;
                }
                if (itemName != null)
                {
                    itemName.Color = nameColor;
                    itemName.Text = info.ItemName;
                }
                if (difficultIcons != null)
                {
                    if (difficultIcons.Count > 0)
                    {
                        // Every icon is recoloured and hidden first so a higher difficulty from an
                        // earlier item doesn't linger; then the first Difficult icons are turned
                        // on. Example: Difficult 3 with five icons shows indices 0 to 2 and hides
                        // 3 and 4, while Difficult 0 shows none.
                        foreach (var ic in difficultIcons)
                        {
                            ic.Color = difficultIconColor;
                            ic.gameObject.SetActive(false);
                        }
                    }
                    for (int i = 0; i < info.Difficult; i++)
                    {
                        difficultIcons[i].gameObject.SetActive(true);
                    }

                }

                if (sign != null) sign.SetActive(info.IsShowSign);

                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// Defaults describe a passing book of difficulty 1 with no sign.
    /// </summary>
    public class BookItemInfo
    {
        public Sprite ItemIcon = null;
        public string ItemName = string.Empty;
        public bool IsConditionPass = true;
        public int Difficult = 1;
        public bool IsShowSign = false;
    }
}
