/*
 * Status screen form that passes talent list updates and character changes to a CtrlStatus
 * controller created on the first Show. While shown it listens to the home form's
 * OnCharacterChanged and detaches in Hide, so Show and Hide need to alternate or the handler is
 * added twice. Left-stick left and right move the talent list one step when the controller's page
 * check passes.
 */
using Fenratro.Controller;
using UnityEngine;

namespace Fenratro.UI
{
    public class UIStatus : UIForm
    {
        [SerializeField]
        private WGLoopScroll talent;

        private CtrlStatus controller;
        
        private UIHome home;

        public override void Show()
        {
            if (controller == null)
            {
                controller = new CtrlStatus(this);
            }
            base.Show();
            home = UI.Get<UIHome>();
            // When no UIHome exists, character changes are not tracked while this form is shown.
            if (home != null)
                home.OnCharacterChanged += Home_OnCharacterChanged;
        }

        public override void Hide()
        {
            // Detaches from the same home instance that Show attached to.
            if(home!=null)
                home.OnCharacterChanged -= Home_OnCharacterChanged;
            base.Hide();
        }

        private void Home_OnCharacterChanged(CharacterMapping mapping) => controller.OnCharacterChanged(mapping);

        public void UpdateTalent(int dataCount)
        {
            talent.UpdateWidget(dataCount, false);
            talent.IsEnable = false;
        }

        public void OnTalentItemUpdated(IScrollItme item) => controller.UpdateTalentItem(item);
        
        public void UpdateView(object sender, string name)
        {

        }

        public override void OnKeyDown(Key key)
        {
            base.OnKeyDown(key);
            // The base class handles every key first; the talent moves below happen only when
            // CheckPage returns true.
            if (!controller.CheckPage())
                return;

            switch (key)
            {
                case Key.LeftAxisLeft:
                    talent.Movement(-1);
                    break;
                case Key.LeftAxisRight:
                    talent.Movement(1);
                    break;
                default:
                    break;
            }
        }
    }
}
