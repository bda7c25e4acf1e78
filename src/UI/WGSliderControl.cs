using System;
using Fenratro.Controller;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    /// <summary>
    /// Slider row of the settings list: shows the option's value, reports each change through
    /// the option's SlideEvent, and steps the value with the left and right keys.
    /// </summary>
    public class WGSliderControl : UIWidget
    {
        [SerializeField]
        private Slider slider;

        /// <summary>
        /// Value change of one left or right key press.
        /// </summary>
        [SerializeField]
        private float step = 0.1f;

        public Action OnPressed;

        public Action<Key> OnCancel;

        private OptionItemInfo data;

        /// <summary>
        /// The value is set before the listener is bound, so showing does not report a change.
        /// </summary>
        public void ShowSlider(OptionItemInfo data)
        {
            this.data = data;
            slider.onValueChanged.RemoveAllListeners();
            slider.value = data.SliderValue;
            slider.onValueChanged.AddListener(OnValueChanged);
            OnPressed = Pressed;
            Show();
        }

        public void HideSlider()
        {
            Hide();
        }

        public void Pressed()
        {
            slider.Select();
        }

        private void OnValueChanged(float value)
        {
            data.SliderValue = value;
            data.SlideEvent?.Invoke(value);
        }

        public void OnKeyDown(Key key)
        {
            switch (key)
            {
                case Key.Left:
                    slider.value = Mathf.Clamp(slider.value - step, slider.minValue, slider.maxValue);
                    break;
                case Key.Right:
                    slider.value = Mathf.Clamp(slider.value + step, slider.minValue, slider.maxValue);
                    break;
                case Key.Submit:
                case Key.Cancel:
                    OnCancel?.Invoke(key);
                    break;
            }
        }
    }
}
