/*
 * A portrait button that shows its selection frame when clicked or submitted, after the base
 * button handling has run. Nothing here turns the frame off again, so a caller must call IsOff.
 * SetHead ignores a null sprite and keeps the current one.
 */
namespace Fenratro.UI
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class WGHead : WGBtn
    {
        public GameObject HeadSelect;

        public Image Head; 

        public void IsOn()
        {
            HeadSelect.SetActive(true);
            
        }

        public void IsOff()
        {
            HeadSelect.SetActive(false);
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            IsOn();
        }

        public override void OnSubmit(BaseEventData eventData)
        {
            base.OnSubmit(eventData);
            IsOn();
        }
        public void SetHead(Sprite _sprite)
        {
            if (_sprite == null)
                return;
            Head.sprite = _sprite;
        }
    }
}
