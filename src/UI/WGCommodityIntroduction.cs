/*
 * Commodity introduction panel that adds a hold count to the props introduction from the base
 * class.
 */
using UnityEngine;

namespace Fenratro.UI
{
    public class WGCommodityIntroduction : WGPropsIntroduction
    {
        [SerializeField]
        private WGText holdCount;
        
        public void UpdateWidget(CommodityIntroductionInfo commodityIntroductionInfo)
        {
            // Null info leaves the whole widget unchanged, including the base fields.
            if (commodityIntroductionInfo == null)
                return;

            base.UpdateWidget(commodityIntroductionInfo);

            holdCount.Text = commodityIntroductionInfo.HoldCount;
        }
    }
    public class CommodityIntroductionInfo : PropsIntroductionInfo
    {
        public string HoldCount;
    }
}
