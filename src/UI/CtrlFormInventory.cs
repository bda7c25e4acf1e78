using System.Collections.Generic;
using Fenratro.Data;
using Fenratro.Utility;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the inventory forms: lists the props, fills each entry and the introduction,
    /// checks whether the chosen prop may be used and uses it on the current character (the
    /// player unless a form sets another).
    /// </summary>
    public class CtrlFormInventory : CtrlFrom
    {
        /// <summary>
        /// String-table id of the message shown when a prop cannot be used; empty shows none.
        /// </summary>
        protected virtual string conditionFailHintId { get { return string.Empty; } }

        protected UIFormInventory view;

        protected List<PropsInfo> sort = new List<PropsInfo>();

        protected int propsIndex;

        protected CharacterMapping mapping;

        public CtrlFormInventory(UIFormInventory view)
        {
            this.view = view;
            mapping = new CharacterMapping { Id = GameConfig.Player, InfoId = GameConfig.Player, ExteriorId = GameConfig.Player };
        }

        /// <summary>
        /// Lists every prop held and shown, usable when its condition holds.
        /// </summary>
        public virtual void OnShow()
        {
            sort.Clear();
            foreach (var inventory in GameData.Inventory)
            {
                if (inventory.Value.Count == 0) continue;
                Props props = Data.Get<Props>(inventory.Key);
                if (props == null || !props.IsShow) continue;
                sort.Add(new PropsInfo(inventory.Key) { ConditionStatus = PropsInfo.PropsConditionStatus.Condition });
            }
            view.UpdateProps(sort.Count);
            if (sort.Count <= 0) view.UpdatePropsIntroduction(null);
        }

        public virtual void OnHide()
        {
            sort.Clear();
        }

        public void UpdatePropsBtn(IScrollItme item)
        {
            PropsInfo info = sort[item.Index];
            Props props = info.Item;
            var scrollInfo = new ScrollInfo();
            scrollInfo.ItemName = props.Name;
            scrollInfo.ItemIcon = Resource.Load<Sprite>(string.Format(GameConfig.PropsCategoryPath, (int)props.PropsCategory));
            scrollInfo.Remark = GameData.Inventory[info.Id]?.Count.ToString() ?? "0";
            scrollInfo.IsConditionPass = info.ConditionStatus == PropsInfo.PropsConditionStatus.AllPass
                || info.ConditionStatus == PropsInfo.PropsConditionStatus.Condition;
            scrollInfo.IsShowSign = GameData.Inventory[info.Id]?.IsNew ?? false;
            item.UpdateWidget(scrollInfo);
        }

        public void UpdateIntroduction(int index)
        {
            propsIndex = index;
            if (index < 0 || index >= sort.Count) return;
            Props props = sort[index].Item;
            view.UpdatePropsIntroduction(FillPropsIntroduction(new PropsIntroductionInfo(), props));
        }

        /// <summary>
        /// Goes on to ConfirmUseProps when the chosen prop may be used; otherwise shows the
        /// form's failure message, if it has one.
        /// </summary>
        public void CheckPropsCondition()
        {
            if (propsIndex < 0 || propsIndex >= sort.Count) return;
            PropsInfo info = sort[propsIndex];
            bool pass;
            switch (info.ConditionStatus)
            {
                case PropsInfo.PropsConditionStatus.AllPass:
                    pass = true;
                    break;
                case PropsInfo.PropsConditionStatus.Condition:
                    pass = info.Item.Condition == null || info.Item.Condition.GetValue<bool>();
                    break;
                default:
                    pass = false;
                    break;
            }

            if (pass)
            {
                ConfirmUseProps();
            }
            else if (!conditionFailHintId.IsNullOrEmpty())
            {
                view.OpenConditionFailWindow(Data.Get<StringTable>(conditionFailHintId)?.Text);
            }
        }

        public virtual void ConfirmUseProps() => view.OnConfirmUseProps(sort[propsIndex].Id);

        /// <summary>
        /// Uses one of the chosen prop on the current character.
        /// </summary>
        public void UseProps()
        {
            GameData.Inventory.UseProps(sort[propsIndex].Id, GameData.Character[mapping.InfoId]);
        }

        /// <summary>
        /// Lists the props that the caller chose, for the character it names.
        /// </summary>
        public void SetSortInventory(InventoryWindowInfo inventoryWindowInfo)
        {
            sort = inventoryWindowInfo.Sort;
            if (inventoryWindowInfo.Mapping != null) mapping = inventoryWindowInfo.Mapping;
            propsIndex = 0;
            view.UpdateProps(sort.Count);
            if (sort.Count <= 0) view.UpdatePropsIntroduction(null);
        }
    }
}
