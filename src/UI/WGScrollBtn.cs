/*
 * Scroll-list button for a scroll item. UpdateWidget reads a ScrollInfo from its first argument
 * and tints the icon, the name and the remark with the pass colours or the single fail colour. It
 * then sets their sprite and texts, toggles the sign and shows the button. A null argument array
 * hides it instead. Each optional reference is skipped when it isn't assigned.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class WGScrollBtn : WGTabBtn, IScrollItme
    {
        /// <summary>
        /// 道具圖示
        /// </summary>
        [SerializeField] protected WGImage itemIcon;

        /// <summary>
        /// 道具名稱
        /// </summary>
        [SerializeField] protected WGText itemName;

        /// <summary>
        /// 備註圖示
        /// </summary>
        [SerializeField] protected WGImage remarkIcon;

        /// <summary>
        /// 備註內容
        /// </summary>
        [SerializeField] protected WGText remark;

        /// <summary>
        /// 標記
        /// </summary>
        [SerializeField] protected GameObject sign;
        
        [SerializeField] protected Color iconConditionPass;
        [SerializeField] protected Color nameConditionPass;
        [SerializeField] protected Color remarkConditionPass;
        [SerializeField] protected Color conditionFail;

        public virtual void UpdateWidget(params object[] obj)
        {
            if (obj != null)
            {
                // Only the first argument is read.
                var info = obj[0] as ScrollInfo;

                Color iconColor, nameColor, remarkColor;
                if (info.IsConditionPass)
                {
                    iconColor = iconConditionPass;
                    nameColor = nameConditionPass;
                    remarkColor = remarkConditionPass;
                }
                else
                {
                    // A failed condition gives all three parts the same fail colour.
                    remarkColor = nameColor = iconColor = conditionFail;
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
                // The remark icon is tinted only when the remark text exists too; its sprite is
                // never changed here.
                if (remark != null)
                {
                    remark.Color = remarkColor;
                    remark.Text = info.Remark;
                    if(remarkIcon != null) remarkIcon.Color = remarkColor;
                }

                if (sign != null) sign.SetActive(info.IsShowSign);

                // The button is shown only after every assigned part has been filled.
                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// Defaults describe a passing item with empty name and remark and no sign.
    /// </summary>
    public class ScrollInfo
    {
        public Sprite ItemIcon = null;
        public string ItemName = string.Empty;
        public string Remark = string.Empty;
        public bool IsConditionPass = true;
        public bool IsShowSign = false;
    }
}
