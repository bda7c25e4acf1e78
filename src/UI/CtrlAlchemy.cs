/*
 * Drives the alchemy form. It turns the learned recipe ids in GameData.Alchemy into AlchemyInfo
 * entries and feeds the view list rows, an introduction panel and a purchase panel. The expected
 * order is IntiAlchemy, then UpdateIntroduction for the picked row, then ResetAlchemyDeal and
 * UpdateAlchemyDeal while the count changes, then ExecuteRefining and, after the view's
 * confirmation, ConfirmRefining. The selected row is kept in elixirIndex and the chosen quantity
 * in elixirCount. UpdateAlchemyDeal recomputes max_buy_count, and ExecuteRefining reads it to
 * refuse counts that cannot be bought.
 */
using System;
using System.Collections.Generic;
using Fenratro.Data;
using UnityEngine;
using Fenratro.Utility;


namespace Fenratro.UI
{
   
    public class CtrlAlchemy : CtrlFrom
    {
        const string pinchedForMoneyId = "SecondaryInterface0402";
        const string propsMaxId = "SecondaryInterface0403";
        const string confirmHintId = "SecondaryInterface0201";
        /// <summary>
        /// UpdateIntroduction picks one of these three keys at random for the teacher's line.
        /// </summary>
        string[] randomTalkId = new string[] { "SecondaryInterface0202", "SecondaryInterface0203", "SecondaryInterface0204" };


        /// <summary>
        /// IntiAlchemy builds this list in the order of GameData.Alchemy.Learned, so a scroll row's
        /// Index maps straight onto it.
        /// </summary>
        List<AlchemyInfo> learned = new List<AlchemyInfo>();
        int elixirIndex;
        /// <summary>
        /// Quantity in the purchase panel; UpdateAlchemyDeal keeps it at 1 or more.
        /// </summary>
        int elixirCount = 1;
        /// <summary>
        /// UpdateAlchemyDeal sets this from money and stack room, and ExecuteRefining checks
        /// against it.
        /// </summary>
        int max_buy_count = 0;
        /// <summary>
        /// Stack cap for one props in the inventory, counting what is already held.
        /// </summary>
        const int maxPropsCount = 99;

        UIAlchemy view;

        public enum Status {
            AlchemyList,
            AlchemyDeal,
        }

        public Status status { get; private set; } = Status.AlchemyList;

        public CtrlAlchemy(UIAlchemy view) {
            this.view = view;
        }

        /// <summary>
        /// 初始化 已學
        /// </summary>
        public void IntiAlchemy() {
            // The list is cleared first, so a null learned list leaves the form empty and leaves
            // the view count and status untouched.
            learned.Clear();
            List<string> learn = GameData.Alchemy.Learned;
            if (learn == null) { return; }
            for (int i = 0; i < learn.Count; i++) {
                AlchemyInfo learnedItem = new AlchemyInfo();
                learnedItem.Id = learn[i];
                // Id must be set before Initialize, which uses it to look up the recipe and its
                // props.
                learnedItem.Initialize();
                learned.Add(learnedItem);
            }
            view.UpdateElixir(learned.Count);
            ChangeStatus(CtrlAlchemy.Status.AlchemyList);
        }


        /// <summary>
        /// 更新仙丹列表
        /// </summary>
        /// <param name="item"></param>
        public void UpdateElixirBtn(IScrollItme item) {
            AlchemyInfo learnedItem = learned[item.Index];
            Alchemy itemData = learnedItem.Item;
            Props elixirData = learnedItem.Elixir;

            ScrollInfo data = new ScrollInfo();
            data.ItemName = elixirData?.Name;
            data.ItemIcon = Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)elixirData.PropsCategory));
            data.Remark = elixirData.Price.ToString();
            // The new-mark shows until UpdateIntroduction has marked this recipe watched.
            data.IsShowSign = !GameData.Alchemy.IsWatched(itemData.Id);

            if (item is null) {
                return;
            }
            item.UpdateWidget(data);
        }

        /// <summary>
        /// 表列點擊更新介紹並紀錄是否點開過
        /// </summary>
        /// <param name="index"></param>
        public void UpdateIntroduction(int index) {
            this.elixirIndex = index;
            if (learned.Count <= 0 || (index < learned.Count) == false) {
                Debug.LogError($"Alchemy 的 Scroll 給出的Index出現問題, Index: {index}");
                return;
            }

            AlchemyInfo learnedItem = learned[index];
            Alchemy itemData = learnedItem.Item;
            Props elixirData = learnedItem.Elixir;

            // Marking the recipe watched here clears the row's new-mark the next time
            // UpdateElixirBtn draws it.
            GameData.Alchemy.Watch(itemData.Id);

            // 藥丹資料 
            ElixirIntroductionInfo info = new ElixirIntroductionInfo();
            info.PropsName = elixirData.Name;
            if (GameData.Inventory[elixirData.Id] != null)
                info.HoldCount = GameData.Inventory[elixirData.Id].Count.ToString();
            else
                info.HoldCount = "0";
            info.HasMoney = GameData.Money.ToString();
            info.Description = elixirData.Description;
            info.EffectDescription = elixirData.PropsEffectDescription;
            // Random.Range with int bounds excludes the upper bound, so this yields 0, 1 or 2, one
            // for each randomTalkId entry.
            int randomId = UnityEngine.Random.Range(0, 3);
            info.TeacherTalk = StringTool.Replace(Data.Get<StringTable>(randomTalkId[randomId]).Text, true);

            view.UpdateElixirIntroduction(info);
        }

        public void ResetAlchemyDeal() {
            elixirCount = 1;
            // A zero step re-runs the clamping and redraws the panel with the reset count.
            UpdateAlchemyDeal(0);
        }

        public void UpdateAlchemyDeal(int count) {
            // count is a delta added to the current quantity, not a new absolute value.
            elixirCount += count;
            if (elixirCount < 1) { elixirCount = 1; }
            AlchemyInfo learnedItem = learned[elixirIndex];
            Alchemy itemData = learnedItem.Item;
            Props elixirData = learnedItem.Elixir;
            AlchemyDealInfo data = new AlchemyDealInfo();
            int haveMoney = GameData.Money;
            int price = elixirData.Price;
            int inv_count = 0;
            if (GameData.Inventory[elixirData.Id] != null) { inv_count = GameData.Inventory[elixirData.Id].Count; }
            // Integer division gives the number of whole elixirs the money covers: 250 money at
            // price 100 allows 2.
            max_buy_count = haveMoney / price;
            // Stack room is checked before money. With 97 held and 5 requested, the count drops to
            // 2 and max_buy_count to at most 2, so the stack reaches exactly 99.
            if (elixirCount + inv_count > maxPropsCount) {
                data.TipText = Data.Get<StringTable>(propsMaxId).Text;
                max_buy_count = Math.Min(max_buy_count, maxPropsCount - inv_count);
                // Math.Max keeps the count at 1 even when 99 or more are already held.
                elixirCount = Math.Max(1, maxPropsCount - inv_count);
            }
            else if (elixirCount > max_buy_count) {
                data.TipText = Data.Get<StringTable>(pinchedForMoneyId).Text;
            }
            else {
                data.TipText = "";
            }
            data.BuyCount = elixirCount.ToString();
            data.NeedMoney = (elixirCount * price).ToString();
            view.UpdateAlchemyDeal(data);
        }

        public void ChangeStatus(Status status) {
            this.status = status;
            view.SetInput(status);
            view.SetStatusCover(status);
        }

        public void ExecuteRefining() {
            // A count beyond what money or stack room allows opens no confirmation.
            if (elixirCount > max_buy_count) { return; }
            string message = Data.Get<StringTable>(confirmHintId)?.Text;
            // The string-table text is formatted with the elixir name, then the count.
            message = string.Format(message, learned[elixirIndex].Elixir.Name, elixirCount);
            view.OpenConfirmWindow(message);
        }

        public void ConfirmRefining() {
            // Uses the elixirIndex and elixirCount left by the last UpdateIntroduction and
            // UpdateAlchemyDeal calls.
            GameData.Alchemy.Execute(learned[elixirIndex].Item.Id, elixirCount);
        }
    }

    /// <summary>
    /// 用來控制每個學到的煉丹術的資料
    /// </summary>
    public class AlchemyInfo
    {
        public IDataProvider Data => Game.Data;

        /// <summary>
        /// Only settable from outside; Initialize reads it to find the recipe.
        /// </summary>
        public string Id { private get; set; }

        public Alchemy Item { get; private set; }

        public Props Elixir { get; private set; }

        /// <summary>
        /// 是否符合煉丹條件
        /// </summary>
        public bool IsConditionPass { get; set; }

        public void Initialize() {
            Item = Data.Get<Alchemy>(Id);
            // When the recipe is missing, Elixir stays unset, because the props lookup needs the
            // recipe's PropsId.
            if (Item == null) {
                Logger.Log($"請檢查{"Alchemy"}.txt 是否有該ID : {Id}", Logger.LogLevel.ERROR);
                return;
            }
            Elixir = Data.Get<Props>(Item?.PropsId);
            if (Elixir == null) {
                Logger.Log($"請檢查{"Props"}.txt 是否有該ID : {Item.PropsId}", Logger.LogLevel.ERROR);
            }
        }
    }
}
