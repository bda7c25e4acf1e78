/*
 * Drives the pawnshop screen. It filters the held inventory into a per-tab list of sellable props
 * and passes that list, the selected prop's details and the deal totals to the UIPawnshop view.
 * Once the player confirms, it removes the items and pays out half their price. Sort builds the
 * shared sort list that every other method indexes, and UpdateIntroduction picks propsIndex from
 * it. UpdateIntroduction therefore has to run before UpdatePawnshopDeal, ExecutePawning or
 * ConfirmPawning. ExecutePawning only opens the confirm dialog, and ConfirmPawning carries out the
 * sale with the quantity held in pawnCount.
 */
using System.Collections.Generic;
using Fenratro.Data;
using UnityEngine;

namespace Fenratro.UI
{
    public class CtrlPawnshop : CtrlFrom
    {
        // 資料會因為不同的頁面做調整
        public enum Status
        {
            PawnshopList,
            PawnshopDeal
        }

        /// <summary>
        /// Switched only through ChangeStatus, which ignores the request while the current tab
        /// lists nothing.
        /// </summary>
        public Status status { get; private set; } = Status.PawnshopList;

        private UIPawnshop view;

        /// TextTable ID ///
        private const string confirmHintId = "SecondaryInterface1603";
        private const string itemLimitId = "SecondaryInterface1604";

        /// <summary>
        /// Filtered props for the current tab. Sort rebuilds it, and both the scroll items and
        /// propsIndex index into it.
        /// </summary>
        protected List<PropsInfo> sort = new List<PropsInfo>();
        /// <summary>
        /// Stays -1 until UpdateIntroduction stores the selected row.
        /// </summary>
        protected int propsIndex = -1;
        private int tabIndex = 0;
        /// <summary>
        /// Pawn quantity. ResetPawnDeal returns it to 1 and UpdatePawnshopDeal changes it by
        /// deltas.
        /// </summary>
        private int pawnCount = 1;

        private string[] randomTalkId = new string[]
        {
            "SecondaryInterface0202",
            "SecondaryInterface0203",
            "SecondaryInterface0204",
        };

        /// <summary>
        /// Payout multiplier used by ConfirmPawning when the trait flag is set.
        /// </summary>
        private float traitReward = 1;
        /// <summary>
        /// Set by OperatePawnDeal and cleared by ResetPawnDeal. While false, UpdatePawnshopDeal
        /// neither caps the quantity nor shows the limit tip.
        /// </summary>
        private bool  IsOperated = false;
        public CtrlPawnshop(UIPawnshop view)
        {
            this.view = view;
        }

        public void Refresh()
        {
            Sort(tabIndex);
        }

        public void Sort(int index)
        {
            // reset is true only when the tab changes. Refresh passes the current tab, so it
            // re-filters without a reset.
            bool reset = (tabIndex != index);
            tabIndex = index;

            Fenratro.Data.PropsType type = Fenratro.Data.PropsType.Weapon;
            // Tabs 0 to 4 map to Weapon, Armor, Accessories, Medicine and Present. Any other index
            // keeps the Weapon default.
            switch (index)
            {
                case 0:
                    type = Fenratro.Data.PropsType.Weapon;
                    break;
                case 1:
                    type = Fenratro.Data.PropsType.Armor;
                    break;
                case 2:
                    type = Fenratro.Data.PropsType.Accessories;
                    break;
                case 3:
                    type = Fenratro.Data.PropsType.Medicine;
                    break;
                case 4:
                    type = Fenratro.Data.PropsType.Present;
                    break;
            }

            sort.Clear();

            // An entry is listed only when its count is non-zero, its Props record exists, its
            // type matches the tab, and it is both CanDeals and IsShow.
            foreach (var item in GameData.Inventory)
            {
                if (item.Value.Count == 0)
                {
                    continue;
                }

                string id = item.Key;
                Fenratro.Data.Props prop = Data.Get<Fenratro.Data.Props>(id);

                if (prop == null)
                {
                    continue;
                }

                if (prop.PropsType != type)
                {
                    continue;
                }

                if (!prop.CanDeals)
                {
                    continue;
                }

                if (!prop.IsShow)
                {
                    continue;
                }

                PropsInfo propsInfo = new PropsInfo(id);
                propsInfo.ConditionStatus = PropsInfo.PropsConditionStatus.UseTimeFail_Unavailable;
                sort.Add(propsInfo);
            }

            view.UpdateProps(sort.Count, reset);

            // An empty tab gets zero counts and the current money in both panels, because
            // UpdateIntroduction has no valid row to show.
            if (!(sort.Count > 0))
            {
                var introduction = new ElixirIntroductionInfo();
                introduction.HasMoney = GameData.Money.ToString();
                introduction.HoldCount = "0";
                view.UpdatePropsIntroduction(introduction);

                var dealInfo = new AlchemyDealInfo();
                dealInfo.BuyCount = "0";
                dealInfo.NeedMoney = "0";
                view.UpdateAlchemyDeal(dealInfo);
            }
        }

        public void UpdatePropBtn(IScrollItme item)
        {
            if (item == null)
                return;
            // item.Index addresses sort, so it is valid only while the scroll's row count matches
            // the count last passed to UpdateProps.
            var prop = sort[item.Index].Item;
            // The sell price is half the prop price with integer division, so a Price of 15 gives
            // 7.
            int price = prop.Price / 2;

            InventoryData itemData = GameData.Inventory[prop.Id];

            var temp = new ScrollInfo();
            temp.ItemName = prop.Name;
            temp.ItemIcon = Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)prop.PropsCategory));
            temp.Remark = price.ToString();
            temp.IsShowSign = false;
            temp.IsConditionPass = true;
            item.UpdateWidget(temp);
        }

        public void UpdateIntroduction(int index)
        {
            this.propsIndex = index;

            // Rejects indexes at or past the list end, as well as any index when the list is
            // empty, and logs the bad index.
            if (sort.Count <= 0 || (!(propsIndex < sort.Count)))
            {
                Debug.LogError(string.Format("PawnShop 的 Scroll 給出的Index出現問題, Index: {0}", propsIndex));
                return;
            }

            Fenratro.Data.Props prop = sort[propsIndex].Item;
            var temp = new ElixirIntroductionInfo();
            temp.PropsName = prop.Name;
            temp.PropsCategory = Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)prop.PropsCategory));
            temp.Description = prop.Description;
            temp.EffectDescription = prop.PropsEffectDescription;
            temp.ConditionDescription = GetPropsConditionDescripition(prop);
            if (GameData.Inventory[prop.Id] != null)
                temp.HoldCount = GameData.Inventory[prop.Id].Count.ToString();
            else
                temp.HoldCount = "0";
            temp.HasMoney = GameData.Money.ToString();
            view.UpdatePropsIntroduction(temp);
        }

        public void OperatePawnDeal()
        {
            IsOperated = true;
        }

        public void ResetPawnDeal()
        {
            pawnCount = 1;
            IsOperated = false;
            UpdatePawnshopDeal(0);
        }

        public void UpdatePawnshopDeal(int count)
        {
            // count is a delta from the quantity controls, and 0 just recomputes. Any result below
            // 1 is raised back to 1.
            pawnCount += count;
            if (pawnCount < 1) pawnCount = 1;

            var info = sort[propsIndex];
            Fenratro.Data.Props prop = info.Item;
            var temp = new AlchemyDealInfo();

            int money = GameData.Money;
            int price = prop.Price / 2;
            int holdCount = 0;
            if (GameData.Inventory[prop.Id] != null)
                holdCount = GameData.Inventory[prop.Id].Count;
            else
                holdCount = 0;

            // 防止警語的顯示，要有在管理器讓玩家操作才會顯示Tip
            if (((holdCount - pawnCount) <= 0) && IsOperated)
            {
                // Once the player has used the controls, a request that reaches or passes the held
                // amount is pinned to that amount and the limit tip is shown. For example, holding
                // 3 and asking for 3 or 4 gives 3 plus the tip.
                pawnCount = holdCount;
                temp.TipText = Data.Get<Fenratro.Data.StringTable>(itemLimitId).Text;
            }
            else
            {
                temp.TipText = "";
            }

            temp.BuyCount = pawnCount.ToString();
            // The total is quantity times the half price, so 3 items at Price 15 give 3 * 7 = 21.
            temp.NeedMoney = (pawnCount * price).ToString();
            view.UpdateAlchemyDeal(temp);
        }

        public void ChangeStatus(Status status)
        {
            if (sort.Count == 0)
                return;

            this.status = status;
            view.SetInput(status);
            view.SetStatusCover(status);
        }

        public void ExecutePawning()
        {
            string msg = Data.Get<Fenratro.Data.StringTable>(confirmHintId)?.Text;
            // The confirm text is formatted with the prop name as the first argument and pawnCount
            // as the second.
            msg = string.Format(msg, sort[propsIndex].Item.Name, pawnCount);

            view.OpenConfirmWindow(msg);
        }

        public void ConfirmPawning()
        {
            bool traitFlag = false;
            // The items are removed first, and the money is then credited for the same quantity.
            GameData.Inventory.Remove(sort[propsIndex].Item.Id, pawnCount);
            float traitValue = traitFlag ? traitReward : 1;
            // Half price times count times the multiplier truncated to int. With multiplier 1,
            // Price 15 and 3 items this gives 7 * 3 * 1 = 21.
            int money = sort[propsIndex].Item.Price / 2 * pawnCount * (int)traitValue;
            GameData.Money += money;
        }
    }
}
