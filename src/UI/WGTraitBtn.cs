using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// One trait of registration's trait panel: selecting it shows its tip, a click or submit
    /// picks it or gives it back.
    /// </summary>
    public class WGTraitBtn : UIWidget, IPointerClickHandler, ISubmitHandler, ISelectHandler, IDeselectHandler
    {
        public Text Name;

        private UIRegistration Registration => GetComponentInParent<UIRegistration>();

        public void OnPointerClick(PointerEventData eventData) => Registration.OnTraitClick(this);

        public void OnSubmit(BaseEventData eventData) => Registration.OnTraitClick(this);

        public void OnSelect(BaseEventData eventData) => Registration.OnTraitSelect(this);

        public void OnDeselect(BaseEventData eventData) => Registration.HideTraitTip();
    }
}
