/*
 * Controller for the portrait form; its View property casts the base view to UIProtrait, or gives
 * null.
 */
using Fenratro.Data;
using Fenratro.Utility;

namespace Fenratro.UI
{
    public class CtrlProtrait : UIController
    {
        public new UIProtrait View
        {
            get => base.View as UIProtrait;
            set => base.View = value;
        }

        public CtrlProtrait(IView view) : base(view)
        {
        }
    }
}
