/*
 * Draws a bar filled in proportion to value over max, with a "value / max" label. Awake records
 * the fill rect's starting size along the chosen axis and picks up any Image on it. SetValue
 * clamps the value into [0, max], then either sets fillAmount when that Image is of Filled type or
 * resizes the rect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGFilled : MonoBehaviour
    {
        [SerializeField]
        protected RectTransform filled = null;

        [SerializeField]
        protected WGText display = null;

		[SerializeField]
		protected RectTransform.Axis axis = RectTransform.Axis.Horizontal;

		protected float value;

        protected float max;

        protected float ratio;

		protected float originalSize;

        protected Image ImageFilled = null;

        protected virtual void Awake() {

            if (axis == RectTransform.Axis.Vertical)
                originalSize = filled.sizeDelta.y;
            else
                originalSize = filled.sizeDelta.x;

            ImageFilled = filled.GetComponent<Image>();
        }

        public virtual void SetValue(float value) {
            this.value = Mathf.Clamp(value, 0, max);

            if (ImageFilled != null && ImageFilled.type == Image.Type.Filled)
            {
                ImageFilled.fillAmount = (float)(this.value / max);
            }
            else {
                // The size is value × ratio × originalSize. For example, with ratio 0.01,
                // originalSize 200 and value 50, the size becomes 100.
                var size = this.value * ratio * originalSize;
                filled.SetSizeWithCurrentAnchors(axis, size);
            }
            display.Text = string.Format("{0} /  {1}", value, max);
        }
    }
}
