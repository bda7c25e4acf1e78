/*
 * A button that turns its GenderSelect marker on when clicked or submitted; IsOff turns the marker
 * off again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGGender : WGBtn
    {
        public GameObject GenderSelect;
        public void IsOn()
        {
            GenderSelect.SetActive(true);
        }

        public void IsOff()
        {
            GenderSelect.SetActive(false);
        }

        /// <summary>
        /// Click and submit both run the base button handling before showing the marker.
        /// </summary>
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
    }
}
