using System.Collections.Generic;
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the equipment page: shows the weapon, armor and accessory of the character
    /// chosen on the home page, and lists the held props of a slot for the inventory window.
    /// </summary>
    public class CtrlEquip : CtrlFrom
    {
        private const string inventoryEmptyHintId = "SecondaryInterface0503";

        private UIEquip view;

        private CharacterMapping mapping;

        public CtrlEquip(UIEquip view)
        {
            this.view = view;
            mapping = new CharacterMapping { Id = GameConfig.Player, InfoId = GameConfig.Player, ExteriorId = GameConfig.Player };
        }

        public void OnCharacterChanged(CharacterMapping mapping)
        {
            this.mapping = mapping;
            UpdateEquip();
        }

        public void UpdateEquip()
        {
            CharacterInfoData character = GameData.Character[mapping.InfoId];
            view.UpdateWeapon(GetIntroduction(character.Equip.GetEquip(EquipType.Weapon)));
            view.UpdateArmor(GetIntroduction(character.Equip.GetEquip(EquipType.Cloth)));
            view.UpdateAccessories(GetIntroduction(character.Equip.GetEquip(EquipType.Jewelry)));
        }

        private PropsIntroductionInfo GetIntroduction(Props props)
        {
            return props == null ? null : FillPropsIntroduction(new PropsIntroductionInfo(), props);
        }

        /// <summary>
        /// Lists the held props that go into the slot; those that the character may not use are
        /// listed as unable.
        /// </summary>
        public void SortInventory(EquipType type)
        {
            PropsType propsType = type == EquipType.Weapon ? PropsType.Weapon
                : type == EquipType.Cloth ? PropsType.Armor
                : PropsType.Accessories;

            var sort = new List<PropsInfo>();
            foreach (var inventory in GameData.Inventory)
            {
                if (inventory.Value.Count == 0) continue;
                Props props = Data.Get<Props>(inventory.Key);
                if (props == null || props.PropsType != propsType) continue;
                bool canUse = props.CanUseID == null || props.CanUseID.Count == 0 || props.CanUseID.Contains(mapping.Id);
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
            view.OpenPropsWindow(new InventoryWindowInfo { Sort = sort, Mapping = mapping });
        }
    }
}
