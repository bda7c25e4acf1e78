/*
 * Holds the preformatted count, cost and tip strings that WGAlchemyDeal displays.
 */
namespace Fenratro.UI
{
    public class AlchemyDealInfo
    {
        public string BuyCount;
        public string NeedMoney;
        public string TipText;
    }
}
