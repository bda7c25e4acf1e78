/*
 * Shows a purchase's count and cost, and switches the count color and the tip's visibility on
 * whether tip text is present.
 */
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.UI
{
    public class WGAlchemyDeal : UIWidget
    {
        public WGText BuyCount, NeedMoney, Tip;

        public Color normalColor;
        public Color tipColor;

        public void UpdateWidget(AlchemyDealInfo info)
        {
            BuyCount.Text = info.BuyCount;
            NeedMoney.Text = info.NeedMoney;

            // When IsNullOrEmpty is true the count uses normalColor and the tip is hidden;
            // otherwise the count takes tipColor.
            if (info.TipText.IsNullOrEmpty())
            {
                BuyCount.Color = normalColor;
                Tip.gameObject.SetActive(false);
            }
            else
            {
                BuyCount.Color = tipColor;
                Tip.Text = info.TipText;
                Tip.gameObject.SetActive(true);
            }
        }
    }
}
