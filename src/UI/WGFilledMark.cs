/*
 * Shows a value against a maximum on a Slider and a "value / max" label. The two-argument SetValue
 * stores max first, so the one-argument call then clamps and divides by the new max.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGFilledMark : UIWidget
    {
        [SerializeField]
        protected Slider bar = null;

        [SerializeField]
        protected WGText display = null;

        protected float value;

        protected float max;

        public virtual void SetValue(float value, float max) {
            this.max = max;
            SetValue(value);
        }

        public virtual void SetValue(float value) {
            this.value = Mathf.Clamp(value, 0, max);

            // For example, value 30 with max 120 sets the slider to 0.25.
            bar.value = value / max;
            display.Text = string.Format("{0} /  {1}", value, max);
        }
    }
}
