using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the shop: lists the goods on sale this round, shows the chosen one, and buys
    /// one of it when the money suffices.
    /// </summary>
    public class CtrlShop : CtrlFrom
    {
        private const string confirmHintId = "SecondaryInterface0601";
        private const string finishHintId = "SecondaryInterface0602";
        private const string pinchedForMoneyId = "SecondaryInterface0402";
        private const string propsMaxId = "SecondaryInterface0403";
        private const int maxPropsCount = 99;

        private UIShop view;

        private List<Shop> goods = new List<Shop>();

        private int commodityIndex;

        public CtrlShop(UIShop view)
        {
            this.view = view;
        }

        /// <summary>
        /// Goods whose period holds the current round and whose condition passes, in id order.
        /// </summary>
        public void IntiShop()
        {
            int round = GameData.Round.CurrentRound;
            goods = Data.Get<Shop>().Values
                .Where(shop => Data.Get<Props>(shop.PropsId) != null)
                .Where(shop => shop.ShopPeriods == null || shop.ShopPeriods.Count == 0 || shop.ShopPeriods.Any(period => period.CheckInPeriod(round)))
                .Where(shop => shop.Condition == null || shop.Condition.GetValue<bool>())
                .OrderBy(shop => shop.Id)
                .ToList();
            view.UpdateHasMoney(GameData.Money);
            view.UpdateShop(goods.Count);
            if (commodityIndex >= goods.Count) commodityIndex = 0;
            if (goods.Count > 0) UpdateIntroduction(commodityIndex);
        }

        public void UpdateShopBtn(IScrollItme item)
        {
            Shop shop = goods[item.Index];
            Props props = Data.Get<Props>(shop.PropsId);
            var info = new ScrollInfo();
            info.ItemName = props.Name;
            info.ItemIcon = Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)props.PropsCategory));
            info.Remark = props.Price.ToString();
            info.IsConditionPass = props.Price <= GameData.Money;
            info.IsShowSign = !GameData.Shop.Watched.Contains(shop.Id);
            item.UpdateWidget(info);
        }

        public void UpdateIntroduction(int index)
        {
            commodityIndex = index;
            if (index < 0 || index >= goods.Count) return;
            Props props = Data.Get<Props>(goods[index].PropsId);
            var info = FillPropsIntroduction(new CommodityIntroductionInfo(), props);
            info.HoldCount = (GameData.Inventory[props.Id]?.Count ?? 0).ToString();
            view.UpdateCommodityIntroduction(info);
            GameData.Shop.Watch(goods[index].Id);
        }

        /// <summary>
        /// Asks to confirm the purchase, or says why it cannot be made.
        /// </summary>
        public void ExecuteBuy()
        {
            if (commodityIndex < 0 || commodityIndex >= goods.Count) return;
            Props props = Data.Get<Props>(goods[commodityIndex].PropsId);
            if (props.Price > GameData.Money)
            {
                view.OpenInProgressWindow(Data.Get<StringTable>(pinchedForMoneyId)?.Text);
                return;
            }
            if ((GameData.Inventory[props.Id]?.Count ?? 0) >= maxPropsCount)
            {
                view.OpenInProgressWindow(Data.Get<StringTable>(propsMaxId)?.Text);
                return;
            }
            string message = Data.Get<StringTable>(confirmHintId)?.Text ?? "{0} {1}";
            view.OpenConfirmWindow(string.Format(message, props.Name, props.Price));
        }

        /// <summary>
        /// Pays the price and adds one of the good to the inventory.
        /// </summary>
        public void ConfirmBuy()
        {
            Props props = Data.Get<Props>(goods[commodityIndex].PropsId);
            if (props.Price > GameData.Money) return;
            GameData.Money -= props.Price;
            GameData.Inventory.Add(props.Id, 1, true);
            string message = Data.Get<StringTable>(finishHintId)?.Text ?? "{0}";
            view.StartCoroutine(OpenFinishWindow(string.Format(message, props.Name)));
        }

        /// <summary>
        /// The confirm window closes after its callback has run, so the message opens once it is gone.
        /// </summary>
        private IEnumerator OpenFinishWindow(string message)
        {
            while (UI.Get<UIMessageWindow>() != null) yield return null;
            view.OpenFinishWindow(message);
        }
    }
}
