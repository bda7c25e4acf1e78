namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the window that picks a prop for a character (equipment): the chosen prop is
    /// used on that character at once and the window reports success.
    /// </summary>
    public class CtrlInventoryWindow : CtrlFormInventory
    {
        protected new UIInventoryWindow view
        {
            get { return base.view as UIInventoryWindow; }
            set { base.view = value; }
        }

        public CtrlInventoryWindow(UIInventoryWindow view) : base(view) { }

        /// <summary>
        /// The window lists only what its caller gives through SetSortInventory.
        /// </summary>
        public override void OnShow()
        {
        }

        public override void ConfirmUseProps()
        {
            UseProps();
            view.ExecuteResult(true);
        }
    }
}
