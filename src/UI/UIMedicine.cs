/*
 * Medicine bag form that creates its CtrlMedicine on first Show and, while shown, forwards the
 * home screen's character changes to it. Using a props goes through a message window. On
 * confirmation the controller uses the props, the home screen refreshes the character's stats, and
 * the controller redraws.
 */
namespace Fenratro.UI
{
    /// <summary>
    /// Medicine bag form. Its controller is stored in the base ctrlFormInventory field and cast
    /// back on read.
    /// </summary>
    public class UIMedicine : UIFormInventory
    {
        UIHome home;

        protected CtrlMedicine controller {
            get {
                return ctrlFormInventory as CtrlMedicine;
            }
            set {
                ctrlFormInventory = value;
            }
        }

        public override void Show() {
            if (controller == null) {
                controller = new CtrlMedicine(this);
            }
            base.Show();
            home = UI.Get<UIHome>();
            // The handler is added on each Show and removed in Hide, so paired calls leave one
            // subscription.
            if (home != null) home.OnCharacterChanged += Home_OnCharacterChanged;
        }

        public override void Hide() {
            if (home != null) home.OnCharacterChanged -= Home_OnCharacterChanged;
            base.Hide();
        }

        void Home_OnCharacterChanged(CharacterMapping mapping) => controller.OnCharacterChanged(mapping);

        public void OpenConfirmWindow(string message) => UI.OpenMessageWindow(message, ConfirmWindow_OnResult, false);

        void ConfirmWindow_OnResult(bool result) {
            if (result) {
                controller.UseProps();
                home.UpdateCharacterProperty();
                controller.OnShow();
            }
        }
    }
}
