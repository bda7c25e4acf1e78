/*
 * Shows the auto-save form, then hides it once awaiting 3f completes, without blocking Show.
 */
namespace Fenratro.UI
{
    public class UIAutoSave : UIForm
    {
        public override void Show()
        {
            base.Show();
            OnAnimFinish();
        }

        public async void OnAnimFinish()
        {
            await 3f;
            Hide();
        }
    }
}
