/*
 * Drives the blacksmith forging screen. OnShow turns the blacksmith's favorability into a
 * blacksmith level and a price discount. It then builds one ForgeInfo per shown forge entry,
 * groups them into tab lists and hides empty tabs. UpdateForge picks a tab, UpdateEquipBtn fills
 * each scroll row and records whether it passes the level, money and stack-limit checks along with
 * dialog ids for the outcome, and UpdateIntroduction shows the selected row's details and marks it
 * watched. ExecuteForge and ConfirmForge act on the row chosen by categoryIndex and equipIndex, so
 * a tab and a row must be selected first, and OnHide clears that selection along with the level
 * and discount.
 */
using Fenratro.Data;
using Fenratro.FSM;
using Fenratro.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenratro.UI
{
    public class CtrlForge : CtrlFrom
    {
        /// <summary>
        /// Confirmation icon
        /// </summary>
        private const string confirmHintId = "SecondaryInterface0301";

        /// <summary>
        /// Unable to forge icon
        /// </summary>
        private const string conditionFailHintId = "SecondaryInterface0302";

        /// <summary>
        /// No money
        /// </summary>
        private const string moneyNotEnoughDialogId = "SecondaryInterface031{0}";

        /// <summary>
        /// The level is insufficient
        /// </summary>
        private const string blacksmithLevelNotEnoughDialogId = "SecondaryInterface032{0}";

        /// <summary>
        /// Inventory is full
        /// </summary>
        private const string inventorySaturationDialogId = "SecondaryInterface033{0}";

        /// <summary>
        /// The conditions are met
        /// </summary>
        private const string conditionPassDialogId = "SecondaryInterface034{0}";

        /// <summary>
        /// Blacksmith Dialog, currently has 2 sentences.
        /// </summary>
        private const int dialogCount = 2; // 目前兩句

        /// <summary>
        /// Blacksmith ID
        /// </summary>
        private const string blacksmithId = "in0703";

        /// <summary>
        /// Tab categories. sort is indexed both by these values and by plain ints, and the same int
        /// goes to the view as the tab index, so this order is the tab order.
        /// </summary>
        private enum Category : int
        {
            Fight = 0,
            BladeAndSword = 1,
            LongAndShort = 2,
            Qimen = 3,
            /// <summary>
            /// Armor also receives every PropsCategory that OnShow's switch does not match.
            /// </summary>
            Armor = 4
        }
        private UIForge view;
        /// <summary>
        /// One ForgeInfo list per tab; each list is allocated on the first OnShow and cleared on
        /// later ones.
        /// </summary>
        private Utility.EnumArray<Category, List<ForgeInfo>> sort = new Utility.EnumArray<Category, List<ForgeInfo>>();
        /// <summary>
        /// Selected tab and row; -1 means nothing is selected, which makes the next UpdateForge
        /// treat any tab as a title change.
        /// </summary>
        private int categoryIndex = -1;
        private int equipIndex = -1;
        private int blacksmithLevel = 0;
        /// <summary>
        /// Multiplier on equip prices; displayed and checked prices are truncated to int, so a
        /// price of 155 at 0.9 becomes 139.
        /// </summary>
        private float discount = 1.0f;

        public CtrlForge(UIForge view)
        {
            this.view = view;
        }

        public void OnShow()
        {
            // 設定打鐵匠等級與折扣
            int favorability = GameData.Community[blacksmithId].Favorability.Level;
            // Favorability 0 gives level 0, 1 to 3 gives 1, 4 or 5 gives 2, and 6 and above gives
            // 3; a forge entry whose Level exceeds this fails the check in UpdateEquipBtn.
            if (favorability >= 6) blacksmithLevel = 3;
            else if (favorability >= 4) blacksmithLevel = 2;
            else if (favorability >= 1) blacksmithLevel = 1;
            else blacksmithLevel = 0;

            // The discount steps at different thresholds from the level: favorability 3 or 4 gives
            // 0.9 and 5 or more gives 0.7, so favorability 5 yields level 2 with a 0.7 multiplier.
            if (favorability >= 5) discount = 0.7f;
            else if (favorability >= 3) discount = 0.9f;
            else discount = 1.0f;

            // 根據鍛造表排序
            for (int i = 0; i < sort.Count; i++)
            {
                if (sort[i] == null) sort[i] = new List<ForgeInfo>();
                else sort[i].Clear();
            }
            List<string> showedList = GameData.Forge.Showed;
            for (int i = 0; i < showedList.Count; i++)
            {
                // Initialize resolves the Forge record and its Props from Id, and Equip is read
                // right after it to choose the tab.
                ForgeInfo infoItem = new ForgeInfo();
                infoItem.Id = showedList[i];
                infoItem.Initialize();
                PropsCategory eqType = infoItem.Equip.PropsCategory;
                Category cId = Category.Armor;
                switch (eqType)
                {
                    case PropsCategory.Fist:
                    case PropsCategory.Leg:
                        cId = Category.Fight;
                        break;
                    case PropsCategory.Sword:
                    case PropsCategory.Blade:
                        cId = Category.BladeAndSword;
                        break;
                    case PropsCategory.Long:
                    case PropsCategory.Short:
                        cId = Category.LongAndShort;
                        break;
                    case PropsCategory.DualWielding:
                    case PropsCategory.Special:
                        cId = Category.Qimen;
                        break;
                    default:
                        break;
                }
                sort[cId].Add(infoItem);
            }
            for (int i = 0; i < sort.Count; i++)
            {
                // Tabs left empty are hidden by index, which matches the Category order.
                if (sort[i].Count == 0)
                    view.HideTabBtn(i);
            }

            // 設定Money
            view.UpdateMoney(GameData.Money.ToString());

            // 設定打鐵匠等級
            view.UpdateBlacksmithLevel(blacksmithLevel);
        }

        public void OnHide()
        {
            categoryIndex = -1;
            equipIndex = -1;
            blacksmithLevel = 0;
            discount = 1.0f;
        }

        public void UpdateForge(int index)
        {
            UpdateTabIsNew();

            // The view resets its scroll only while the first row is selected, and changes its
            // title only when a different tab index arrives; tab notices are refreshed before
            // either.
            bool isReset = (equipIndex == 0) ? true : false;
            bool isTitleChange = categoryIndex != index ? true : false;
            categoryIndex = index;
            view.UpdateEquip(sort[categoryIndex].Count, isTitleChange, isReset);
        }

        public void UpdateTabIsNew()
        {
            for (int i = 0; i < sort.Count; i++)
            {
                // Counts the entries whose Forge id is not yet in the watched set; any such entry
                // turns the tab's notice on.
                int addCount = 0;
                foreach (ForgeInfo item in sort[i])
                {
                    HashSet<string> isWatch = GameData.Forge.IsWatch;
                    if (!isWatch.Contains(item.Item.Id))
                        addCount++;
                }

                if (addCount > 0)
                    view.UpdateTabNotice(i, true);
                else
                    view.UpdateTabNotice(i, false);
            }
        }

        /// <summary>
        /// Called for each visible scroll row, where item.Index picks the entry in the current tab.
        /// Each failed condition clears IsConditionPass and appends two dialog ids, so a row
        /// failing both level and money holds four ids.
        /// </summary>
        public void UpdateEquipBtn(IScrollItme item)
        {
            ForgeInfo iterm = sort[categoryIndex][item.Index];

            Forge fg = iterm.Item;
            Props equip = iterm.Equip;
            
            // 先將Dialog清空
            iterm.Dialog.Clear();

            // 設定等級條件
            if (blacksmithLevel < fg.Level)
            {
                iterm.IsConditionPass = false;
                // Fills the {0} slot with 1 and then 2, giving two string table ids per condition.
                for (int i = 1; i <= 2; i++)
                    iterm.Dialog.Add(string.Format(blacksmithLevelNotEnoughDialogId, i));
            }

            // 設定金額條件
            if (GameData.Money < (int)(equip.Price * discount))
            {
                iterm.IsConditionPass = false;
                for (int i = 1; i <= 2; i++)
                    iterm.Dialog.Add(string.Format(moneyNotEnoughDialogId, i));
            }

            // 設定物品上限條件
            InventoryData data = GameData.Inventory[equip.Id];
            if (data != null)
            {
                // A held count of 99 or more blocks forging; when there is no inventory entry the
                // item is not held and the check is skipped.
                if (data.Count >= 99)
                {
                    iterm.IsConditionPass = false;
                    for (int i = 1; i <= 2; i++)
                        iterm.Dialog.Add(string.Format(inventorySaturationDialogId, i));
                }
            }

            // 確認條件是否都沒載入，有載入定為false
            if (iterm.Dialog.Count <= 0)
            {
                // Dialog was cleared above, so an empty list means no check failed; only then does
                // the row pass and get the pass dialog ids.
                iterm.IsConditionPass = true;
                for (int i = 1; i <= 2; i++)
                    iterm.Dialog.Add(string.Format(conditionPassDialogId, i));
            }

            ForgeScrollInfo info = new ForgeScrollInfo();
            info.ItemName = equip.Name;
            // The icon path is formatted with the numeric PropsCategory of the equip.
            info.ItemIcon = Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)equip.PropsCategory));
            // Shows the same truncated discounted price that the money check compared against.
            info.Remark = ((int)(equip.Price * discount)).ToString();
            info.IsNew = !GameData.Forge.IsWatched(fg.Id);
            info.IsShowSign = fg.IsSpecial;
            info.IsConditionPass = iterm.IsConditionPass;

            if (item == null)
                return;
            item.UpdateWidget(info);
        }

        public void UpdateIntroduction(int index)
        {
            // Stores the row so ExecuteForge and ConfirmForge act on it; an out-of-range index is
            // only logged and the view is left unchanged.
            equipIndex = index;
            List<ForgeInfo> eqList = sort[categoryIndex];
            if (eqList.Count > 0 && equipIndex < eqList.Count)
            {
                ForgeInfo eqItem = eqList[equipIndex];
                Forge fg = eqItem.Item;
                Props equip = eqItem.Equip;

                // The blacksmith line below is picked at random from the dialog ids UpdateEquipBtn
                // stored for this entry, so that row must have been refreshed first.
                EquipIntroductionInfo info = new EquipIntroductionInfo();
                info.PropsName = equip.Name;
                info.PropsCategory = Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)equip.PropsCategory));
                info.Level = fg.Level;
                // Shows 0 when the inventory has no entry for this equip.
                info.HoldCount = (GameData?.Inventory[equip.Id] == null) ? "0" : GameData?.Inventory[equip.Id].Count.ToString();
                info.ConditionDescription = GetPropsConditionDescripition(equip);
                info.EffectDescription = equip.PropsEffectDescription;
                
                // 打鐵匠的台詞
                info.BlacksmithDialog = StringTool.Replace(Data.Get<StringTable>(eqItem.Dialog.Random())?.Text, true);

                view.UpdateEquipIntroduction(info);

                // 設定裝備被看過了
                GameData.Forge.Watch(fg.Id);
                // Marking the entry watched before refreshing lets a tab's notice go off once
                // every entry in it has been viewed.
                UpdateTabIsNew();
            }
            else
            {
                Debug.LogError(string.Format("Forge 的 Scroll 給出的Index出現問題, Index: {0}", equipIndex));
            }
        }

        public void ExecuteForge()
        {
            // IsConditionPass comes from the last UpdateEquipBtn for this row: failing rows open
            // the failure window, and passing rows open a confirm window whose title is formatted
            // with the equip name.
            if (!sort[categoryIndex][equipIndex].IsConditionPass)
            {
                string title = Data.Get<StringTable>(conditionFailHintId)?.Text;
                view.OpenConditionFailWindow(title);
            }
            else
            {
                string title = Data.Get<StringTable>(confirmHintId)?.Text;
                title = string.Format(title, sort[categoryIndex][equipIndex].Equip.Name);
                view.OpenConfirmWindow(title);
            }
        }

        public void ConfirmForge()
        {
            ForgeInfo eqItem = sort[categoryIndex][equipIndex];
            Forge fg = eqItem.Item;
            GameData.Forge.Execute(fg.Id, discount);

            // Entries flagged IsRestrictionCount leave the tab list after one forge; the list is
            // then redrawn with its new count and a scroll reset, and the money is read again.
            if (fg.IsRestrictionCount)
                sort[categoryIndex].Remove(eqItem);

            view.UpdateEquip(sort[categoryIndex].Count, false, true);
            view.UpdateMoney(GameData.Money.ToString());
        }
    }

    /// <summary>
    /// Pairs a forge id with its resolved Forge and Props records, plus per-row check state that
    /// UpdateEquipBtn writes and UpdateIntroduction and ExecuteForge read.
    /// </summary>
    public class ForgeInfo : Ninject.IInitializable
    {
        public Data.IDataProvider Data => Game.Data;

        //可以把 Props 塞進去
        public string Id { private get; set; }

        /// <summary>
        /// Holds string table ids rather than text, and is rebuilt on every UpdateEquipBtn for the
        /// row.
        /// </summary>
        public List<string> Dialog { get; set; } = new List<string>();
        public Forge Item { get; private set; }
        public Props Equip { get; private set; }
        public bool IsConditionPass { get; set; }

        /// <summary>
        /// Looks up Forge by Id, then Props by that record's PropsId; a missing record is logged
        /// and ends the lookup, leaving Equip, and possibly Item, null.
        /// </summary>
        public void Initialize()
        {
            Item = Data.Get<Forge>(Id);
            if (Item == null)
            {
                Logger.LogError(string.Format("請檢查{0}.txt 是否有該ID : {1}", "Forge", Id));
                return;
            }
            Equip = Data.Get<Props>(Item?.PropsId);
            if (Equip == null)
            {
                Logger.LogError(string.Format("請檢查{0}.txt 是否有該ID : {1}", "Props", Item?.PropsId));
                return;
            }
        }
    }
}
