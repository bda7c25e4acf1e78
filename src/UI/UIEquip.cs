/*
 * Shows the weapon, armor and accessory the current character has equipped, and lets the player
 * change them through a CtrlEquip controller. Show creates the controller once and subscribes to
 * UIHome's character-changed event; Hide removes that subscription, so Show and Hide must stay
 * paired. The slot buttons ask the controller to sort the inventory by equipment type. When the
 * inventory window reports success, both the equipment panels and the home screen's character
 * properties are refreshed.
 */
namespace Fenratro.UI
{
    using Data;
    using UnityEngine;

    public class UIEquip : UIForm
    {
        [SerializeField]
        private WGPropsIntroduction weapon = null;

        [SerializeField]
        private WGPropsIntroduction armor = null;

        [SerializeField]
        private WGPropsIntroduction accessories = null;

        private CtrlEquip controller = null;

        private UIHome home = null;

        private WGTab tab = null;

        protected override void Awake()
        {
            base.Awake();

            // The tab component on the same GameObject; Home_OnCharacterChanged resets it to the
            // first tab.
            tab = GetComponent<WGTab>();

            var selectable = GetComponent<Controller.InputSelectable>();
            SetInputSelectable(selectable);
        }

        /// <summary>
        /// 顯示
        /// </summary>
        public override void Show()
        {
            // The controller is built on the first Show and reused after that, so its state
            // survives hiding and showing.
            if (controller == null)
            {
                controller = new CtrlEquip(this);
            }

            base.Show();
            // home is fetched again on every Show, and Hide unsubscribes from that same instance,
            // so each Show adds one handler and each Hide removes it.
            home = UI.Get<UIHome>();
            if (home != null)
                home.OnCharacterChanged += Home_OnCharacterChanged;
        }

        public override void Hide()
        {
            if (home != null)
                home.OnCharacterChanged -= Home_OnCharacterChanged;
            base.Hide();
        }

        private void Home_OnCharacterChanged(CharacterMapping mapping)
        {
            controller.OnCharacterChanged(mapping);
            // After the controller takes the new character, the selection returns to tab 0.
            tab.IsOn(0);
        }

        public void UpdateWeapon(PropsIntroductionInfo propsIntroductionInfo) => weapon.UpdateWidget(propsIntroductionInfo);

        public void UpdateArmor(PropsIntroductionInfo propsIntroductionInfo) => armor.UpdateWidget(propsIntroductionInfo);

        public void UpdateAccessories(PropsIntroductionInfo propsIntroductionInfo) => accessories.UpdateWidget(propsIntroductionInfo);

        public void OnWeaponBtnPressed() => controller.SortInventory(EquipType.Weapon);

        /// <summary>
        /// Armor maps to EquipType.Cloth and accessories to EquipType.Jewelry.
        /// </summary>
        public void OnArmorBtnPressed() => controller.SortInventory(EquipType.Cloth);

        public void OnAccessoriesBtnPressed() => controller.SortInventory(EquipType.Jewelry);

        public void OpenPropsWindow(InventoryWindowInfo inventoryWindowInfo)
        {
            var window = UI.Open<UIInventoryWindow>();
            window.OpenWindow(inventoryWindowInfo, PropsWindow_OnResult);
        }

        /// <summary>
        /// Only a true result refreshes anything; otherwise the panels and the home screen keep
        /// their current values.
        /// </summary>
        private void PropsWindow_OnResult(bool result)
        {
            if (result)
            {
                controller.UpdateEquip();
                home.UpdateCharacterProperty();
            }
        }
        public void OpenInventoryEmptyWindow(string message) => UI.OpenMessageWindow(message: message, isSingleBtn: true);
    }
}
