using System.Collections;
using UnityEngine;

namespace Fenratro.UI
{
    /// <summary>
    /// The bar's drawing: a value is shown in laps of barMax, the fill for where it starts, the
    /// sized bar for where it goes, and the text counting up or down between them when run.
    /// </summary>
    public partial class WGValueRunBar
    {
        /// <summary>
        /// Shows value out of max, with nothing pending.
        /// </summary>
        public void InitValue(float value, float max)
        {
            this.max = max;
            ratio = 1f / barMax;
            SetCurrentValue(value);
            SetFromValue(value % barMax);
            SetToValue(value % barMax);
        }

        public void SetFromValue(float value)
        {
            FormImage.fillAmount = Mathf.Clamp(value, 0, barMax) / barMax;
        }

        public void SetToValue(float value)
        {
            ToValue.SetSizeWithCurrentAnchors(axis, Mathf.Clamp(value, 0, barMax) * ratio * originalSize);
        }

        /// <summary>
        /// Counts the shown value from current to afteradd over time seconds, then leaves the
        /// bar at afteradd.
        /// </summary>
        protected IEnumerator RunUpValue(float current, float afteradd, float time)
        {
            float start = Time.time;
            while (Time.time - start < time)
            {
                SetCurrentValue(Mathf.Lerp(current, afteradd, (Time.time - start) / time));
                yield return null;
            }
            SetCurrentValue(afteradd);
            SetFromValue(afteradd % barMax);
            SetToValue(afteradd % barMax);
        }
    }
}
