/*
 * Draws one forge list entry from a ForgeScrollInfo: icon, name, remark, a new marker and a
 * special marker. The entry is tinted by whether the item's condition is met. UpdateWidget takes
 * the info as its first argument and hides the entry when the argument array is null.
 * ForgeScrollInfo is a plain data holder whose defaults draw a passing entry with no markers.
 */
namespace Fenratro.UI
{
    using Fenratro.Data;
    using UnityEngine;

    public class WGForgeBtn : WGTabBtn, IScrollItme
    {
        [SerializeField]
        protected WGImage itemIcon = null;

        [SerializeField]
        protected WGText itemName = null;

        [SerializeField]
        protected WGImage remarkIcon = null;

        [SerializeField]
        protected WGText remark = null;

        [SerializeField]
        protected GameObject sign = null;

        [SerializeField]
        protected GameObject special = null;

        [SerializeField]
        protected Color iconConditionPass;

        [SerializeField]
        protected Color nameConditionPass;

        [SerializeField]
        protected Color remarkConditionPass;

        [SerializeField]
        protected Color conditionFail;

        /// <summary>
        /// A single null argument arrives as a null array and hides the entry; otherwise obj[0]
        /// must be a ForgeScrollInfo.
        /// </summary>
        public virtual void UpdateWidget(params object[] obj)
        {
            if (obj != null)
            {
                var info = obj[0] as ForgeScrollInfo;

                Color iconColor, nameColor, remarkColor;

                // A met condition uses the three pass colors; a failed one paints icon, name and
                // remark all in conditionFail.
                if (info.IsConditionPass)
                {
                    iconColor = iconConditionPass;
                    nameColor = nameConditionPass;
                    remarkColor = remarkConditionPass;
                }
                else
                {
                    iconColor = nameColor = remarkColor = conditionFail;
                }

                // Each visual part is optional, and unassigned references are skipped.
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

                if (remark !=null)
                {
                    remark.Color = remarkColor;
                    remark.Text = info.Remark;

                    // The remark icon takes the remark color only when the remark text is also
                    // assigned.
                    if (remarkIcon != null)
                        remarkIcon.Color = remarkColor;
                }

                if (sign != null)
                    sign.SetActive(info.IsNew);

                if (special != null)
                    special.SetActive(info.IsShowSign);

                Show();
            }
            else
            {
                Hide();
            }
        }
    }

    public class ForgeScrollInfo
    {
        public Sprite ItemIcon = null;

        public string ItemName = string.Empty;

        public string Remark = string.Empty;

        /// <summary>
        /// Defaults to true, so a new info draws in the pass colors unless told otherwise.
        /// </summary>
        public bool IsConditionPass = true;

        public bool IsShowSign = false;

        public bool IsNew = false;
    }
}
