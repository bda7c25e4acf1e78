/*
 * Lists the elixirs in the inventory that the current character may use, and builds the confirm
 * prompt for using one. OnCharacterChanged sets the mapping that both the usability filter and the
 * prompt read, so it needs to run before OnShow. The filtered entries go into the inherited sort
 * list, which ConfirmUseProps indexes with propsIndex.
 */
using Fenratro.Data;

namespace Fenratro.UI
{
    public class CtrlMedicine : CtrlFormInventory
    {
        private const string confirmHintId = "SecondaryInterface0511";
        protected override string conditionFailHintId { get => "SecondaryInterface0512"; }
        /// <summary>
        /// Reuses the base view field, cast to UIMedicine; the as-cast yields null if the base
        /// holds another type.
        /// </summary>
        protected UIMedicine view { get => base.view as UIMedicine; set => base.view = value; }

        public CtrlMedicine(UIMedicine view) : base(view)
        {
        }

        public override void OnShow()
        {
            sort.Clear();
            foreach (var inventory in GameData.Inventory)
            {
                var id = inventory.Key;
                var props = Data.Get<Props>(id);
                if (props == null)
                {
                    continue;
                }

                if (props.PropsCategory != PropsCategory.Elixir)
                {
                    continue;
                }

                // A null or empty CanUseID means any character may use the item. Otherwise
                // mapping.Id must match one of the listed non-empty ids.
                bool canUse = false;
                if(props.CanUseID != null)
                {
                    if (props.CanUseID.Count == 0)
                    {
                        canUse = true;
                    }
                    else
                    {
                        for (int i = 0; i < props.CanUseID.Count; i++)
                        {
                            var j = props.CanUseID[i];
                            if (!j.IsNullOrEmpty() && j == mapping.Id)
                            {
                                canUse = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    canUse = true;
                }

                if (canUse)
                {
                    PropsInfo propsInfo = new PropsInfo(id);
                    // Battle-time items are marked Condition, and all others are marked Unable.
                    propsInfo.ConditionStatus = props.UseTime == PropsUseTime.Battle 
                        ? PropsInfo.PropsConditionStatus.Condition 
                        : PropsInfo.PropsConditionStatus.Unable;
                    sort.Add(propsInfo);
                }
            }
            view.UpdateProps(sort.Count);
            // When nothing is listed, the introduction panel is cleared.
            if (sort.Count <= 0)
                view.UpdatePropsIntroduction(null);
        }

        public void OnCharacterChanged(CharacterMapping mapping)
        {
            this.mapping = mapping;
        }

        public override void ConfirmUseProps()
        {
            string hint = Data.Get<StringTable>(confirmHintId)?.Text;
            string name = GameData.Exterior[mapping.ExteriorId].SurName + GameData.Exterior[mapping.ExteriorId].Name;
            // Placeholder 0 gets the character's surname plus name, and placeholder 1 gets the
            // selected item's name.
            hint = string.Format(hint, name, sort[propsIndex].Item.Name);
            view.OpenConfirmWindow(hint);
        }
    }
}
