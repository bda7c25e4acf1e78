using Fenratro.Data;

namespace Fenratro.UI
{
    /// <summary>
    /// Controller of the gift window: the chosen gift is confirmed, given to the character of the
    /// window and reported back with its id.
    /// </summary>
    public class CtrlGiftInvertoryWindow : CtrlFormInventory
    {
        private const string confirmHintId = "SecondaryInterface0511";

        protected new UIGiftInvertoryWindow view
        {
            get { return base.view as UIGiftInvertoryWindow; }
            set { base.view = value; }
        }

        public CtrlGiftInvertoryWindow(UIGiftInvertoryWindow view) : base(view) { }

        public override void OnShow()
        {
        }

        /// <summary>
        /// The confirm string takes the character's full name as {0} and the gift's name as {1}.
        /// </summary>
        public override void ConfirmUseProps()
        {
            string hint = Data.Get<StringTable>(confirmHintId)?.Text ?? "{0} {1}";
            CharacterExteriorData exterior = GameData.Exterior[mapping.ExteriorId];
            view.OpenConfirmWindow(string.Format(hint, exterior.SurName + exterior.Name, sort[propsIndex].Item.Name));
        }

        public void ExecuteResult() => view.ExecuteResult(true, sort[propsIndex].Id);
    }
}
