using System.Collections.Generic;
using Fenratro.Battle;
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the battle form: lists the weapons and medicines that the acting unit may use
    /// and applies the choice to it.
    /// </summary>
    public class CtrlBattle : CtrlFrom
    {
        private const string inventoryEmptyHintId = "SecondaryInterface0503";

        private readonly UIBattle view;

        private WuxiaUnit unit;

        public CtrlBattle(UIBattle view)
        {
            this.view = view;
        }

        public void SetCurrentUnit(WuxiaUnit unit)
        {
            this.unit = unit;
        }

        public void ShowWeapon() => ShowProps(PropsType.Weapon, false);

        public void ShowMedicine() => ShowProps(PropsType.Medicine, true);

        /// <summary>
        /// Lists the held props of the type; those that the unit may not use are listed as unable.
        /// </summary>
        private void ShowProps(PropsType type, bool isMedicine)
        {
            if (unit == null) return;
            var sort = new List<PropsInfo>();
            foreach (var inventory in GameData.Inventory)
            {
                if (inventory.Value.Count == 0) continue;
                Props props = Data.Get<Props>(inventory.Key);
                if (props == null || props.PropsType != type) continue;
                bool canUse = props.CanUseID == null || props.CanUseID.Count == 0 || props.CanUseID.Contains(unit.UnitID);
                sort.Add(new PropsInfo(inventory.Key)
                {
                    ConditionStatus = canUse ? PropsInfo.PropsConditionStatus.Condition : PropsInfo.PropsConditionStatus.Unable
                });
            }
            if (sort.Count <= 0)
            {
                view.OpenInventoryEmptyWindow(Data.Get<StringTable>(inventoryEmptyHintId)?.Text);
                return;
            }
            var info = new InventoryWindowInfo
            {
                Sort = sort,
                Mapping = new WuxiaUnitMapping { Id = unit.UnitID, InfoId = unit.UnitID, ExteriorId = unit.UnitID, Unit = unit }
            };
            if (isMedicine) view.OpenMedicineWindow(info);
            else view.OpenWeaponWindow(info);
        }

        /// <summary>
        /// The weapon was changed on the character; the unit's menu shows its skills again.
        /// </summary>
        public void OnChangeWeapon()
        {
            if (unit == null) return;
            view.UpdateMenu(unit, true, true, true);
        }

        /// <summary>
        /// A medicine was used: it takes the unit's action.
        /// </summary>
        public void OnUseMedicine()
        {
            if (unit == null) return;
            unit.IsAction = true;
            view.UpdateMenu(unit, true, true, true);
        }
    }
}
