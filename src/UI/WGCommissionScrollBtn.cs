/*
 * Fills one commission row from obj[0] as a CommissionScrollInfo. IsConditionPass chooses the
 * icon, name and remark colors, or a single conditionFail color for all. It then sets title, name,
 * remark and sign visibility and shows the row; a null array hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{

    /// <summary>
    /// 委託（支線任務）滚动栏 Button
    /// </summary>
    public class WGCommissionScrollBtn : WGScrollBtn
    {
        [SerializeField]
        private WGText title = null;

        public override void UpdateWidget(params object[] obj)
        {
            if (obj != null)
            {
                // obj[0] must be a CommissionScrollInfo: the as cast gives null for any other
                // type.
                CommissionScrollInfo cso = obj[0] as CommissionScrollInfo;
                Color cConditionPass = Color.white, cName = Color.white, cRemark = Color.white;
                if (cso.IsConditionPass)
                {
                    cConditionPass = iconConditionPass;
                    cName = nameConditionPass;
                    cRemark = remarkConditionPass;
                }
                else
                {
                    cConditionPass = cName = cRemark = conditionFail;
                }

                // Each reference is optional; an unassigned one is skipped.
                if (itemIcon != null)
                {
                    itemIcon.Color = cConditionPass;
                }

                if (title != null)
                {
                    // The title shares the remark color.
                    title.Color = cRemark;
                    title.Text = cso.Title;
                }
                if (itemName != null)
                {
                    itemName.Color = cName;
                    itemName.Text = cso.ItemName;
                }
                if (remark != null)
                {
                    remark.Color = cRemark;
                    remark.Text = cso.Remark;
                    if (remarkIcon != null)
                        remarkIcon.Color = cRemark;
                }

                if (sign != null)
                    sign.SetActive(cso.IsShowSign);
                Show();
            }
            else
            {
                Hide();
            }
        }
    }
}
