/*
 * Sorts the player's inventory into per-tab lists for the item introduction screen and feeds one
 * tab at a time to the view. Sort runs on every OnShow. It clears the sortInv lists, then walks
 * GameData.Inventory and drops entries whose count is zero or whose id has no Props record.
 * UpdateInventory copies one tab's list into the inherited sort list and tells the view how many
 * entries to show, so it reflects only what the last Sort gathered. UpdateTabIsNew reads the same
 * lists to light the notice on each tab that holds an item flagged IsNew.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fenratro.Controller;
using Fenratro.Data;
using Fenratro.FSM;
using Fenratro.UI;
using Fenratro.Utility;

using static Fenratro.UI.CtrlInventory;

namespace Fenratro.UI
{
    /// <summary>
    /// 道具介绍界面
    /// </summary>
    public class CtrlInventory : CtrlFormInventory
    {
        protected override string conditionFailHintId { get { return string.Empty; } }

        /// <summary>
        /// Reads back as null when the base view is not a UIInventory, because of the as cast.
        /// </summary>
        protected new UIInventory view
        {
            get { return base.view as UIInventory; }
            set { base.view = value; }
        }

        /// <summary>
        /// Holds one list per InvTab. Sort creates any list that is still null and clears the rest,
        /// so the same lists are reused on every opening.
        /// </summary>
        EnumArray<InvTab, List<PropsInfo>> sortInv = new EnumArray<InvTab, List<PropsInfo>>();

        public CtrlInventory(UIFormInventory view) : base(view) { }

        public override void OnShow() => Sort();

        #region Init
        public void Sort()
        {
            for (int i = 0; i < sortInv.Count; i++)
            {
                if (sortInv[i] == null)
                    sortInv[i] = new List<PropsInfo>();
                else
                    sortInv[i].Clear();
            }

            foreach (var item in GameData.Inventory)
            {
                if (item.Value.Count == 0)
                {
                    //遍历时，意味着相关道具总数为零就排除！！！
                    continue;
                }

                string id = item.Key;
                Props props = Data.Get<Props>(id);
                if (props == null)
                {
                    // 可能是已移除道具
                    continue;
                }
                InvTab tab = InvTab.Other;

                // Present goes to Gift, Book and Formula to Paper, and Quest to Mission. Medicine
                // goes to Mission only when its category is Herb, and everything else goes to
                // Other.
                switch (props.PropsType)
                {
                    case PropsType.Present: tab = InvTab.Gift; break;
                    case PropsType.Book:
                    case PropsType.Formula:
                        tab = InvTab.Paper;
                        break;
                    case PropsType.Quest: tab = InvTab.Mission; break;
                    case PropsType.Medicine:
                        // 药草算任務道具
                        if (props.PropsCategory == PropsCategory.Herb) tab = InvTab.Mission;
                        else tab = InvTab.Other;
                        break;
                    default: tab = InvTab.Other; break;
                }
                var info = new PropsInfo(id);
                info.ConditionStatus = PropsInfo.PropsConditionStatus.UseTimeFail_Unavailable;
                sortInv[tab].Add(info);
            }
        }
        #endregion
        #region Update
        /// <summary>
        /// Indices 0, 1 and 2 pick Gift, Paper and Mission. Any other index leaves sort empty, so
        /// Other is never listed and the introduction is cleared.
        /// </summary>
        public void UpdateInventory(int index)
        {
            UpdateTabIsNew();
            sort.Clear();
            switch (index)
            {
                case 0:
                    sort.AddRange(sortInv[InvTab.Gift]);
                    break;
                case 1:
                    sort.AddRange(sortInv[InvTab.Paper]);
                    break;
                case 2:
                    sort.AddRange(sortInv[InvTab.Mission]);
                    break;
            }

            view.UpdateProps(sort.Count);

            if (sort.Count <= 0) view.UpdatePropsIntroduction(null);
        }

        public void UpdateTabIsNew()
        {
            int index = 0;
            foreach (var item in sortInv)
            {
                if (item.Key == InvTab.Other) continue;

                int count = 0;

                foreach (var props in item.Value)
                {
                    if (GameData.Inventory[props.Id].IsNew) count++;
                }

                if (count > 0) view.UpdateTabNotice(index, true);
                else view.UpdateTabNotice(index, false);

                // Only tabs other than Other advance the index, so tabs enumerated as Gift, Paper,
                // Mission get notices 0, 1, 2, matching UpdateInventory's indices.
                index++;
            }
        }
        #endregion

        public enum InvTab
        {
            //贈禮 文籍 任務
            Gift, Paper, Mission, Other
        }
    }

}
