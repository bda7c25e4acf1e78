using Fenratro.Battle;
using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// The item window of a battle: a weapon chosen is equipped on the character as usual, a
    /// medicine chosen works on the acting unit.
    /// </summary>
    public class UIBattleInventoryWindow : UIInventoryWindow
    {
        /// <summary>
        /// Uses a chosen medicine on the unit instead of the character.
        /// </summary>
        private class BattleWindowController : CtrlInventoryWindow
        {
            private readonly UIBattleInventoryWindow window;

            public BattleWindowController(UIBattleInventoryWindow view) : base(view)
            {
                window = view;
            }

            public override void ConfirmUseProps()
            {
                if (!window.IsMedicine || window.unit == null || propsIndex < 0 || propsIndex >= sort.Count)
                {
                    base.ConfirmUseProps();
                    return;
                }
                window.ExecuteResult(window.UseOnUnit(sort[propsIndex].Id));
            }
        }

        public bool IsMedicine { get; private set; }

        private WuxiaUnit unit;

        public void SetIsMedicine(bool isMedicine)
        {
            IsMedicine = isMedicine;
        }

        public override void Show()
        {
            if (controller == null) controller = new BattleWindowController(this);
            base.Show();
        }

        /// <summary>
        /// Keeps the unit of the list so that a medicine can be used on it.
        /// </summary>
        public new void OpenWindow(InventoryWindowInfo inventoryWindowInfo, System.Action<bool> onResult = null)
        {
            unit = (inventoryWindowInfo?.Mapping as WuxiaUnitMapping)?.Unit;
            base.OpenWindow(inventoryWindowInfo, onResult);
        }

        /// <summary>
        /// Takes one of the prop from the inventory and puts its effects on the unit.
        /// </summary>
        private bool UseOnUnit(string id)
        {
            Props props = Game.Data.Get<Props>(id);
            if (props == null || !Game.GameData.Inventory.Remove(id, 1)) return false;
            if (props.PropsEffect != null)
            {
                foreach (var effect in props.PropsEffect) effect.AttachPropsEffect(unit);
            }
            return true;
        }
    }
}
