/*
 * Shows a value out of a maximum as a two-layer bar with a text readout. The From image's fill
 * marks the lower of the old and new values, the To rect is sized to the higher one, and the To
 * colour tells a gain from a loss. InitValue must run first, because it sets max and the size
 * ratio that every other setter uses. SetUpValue can also start a coroutine that animates the text
 * from the old value to the new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI
{
    public class WGEmotionRunBar : UIWidget
    {
        public Color UpColor;
        public Color DownColor;
        public RectTransform ToValue;
        protected Image ToImage;

        public RectTransform FormValue;
        protected Image FormImage;

        public WGText display;
        public WGText Tip;

        [SerializeField]
        protected RectTransform.Axis axis;
        public float runTime = 2f;

        protected float value;
        protected float max;
        protected float ratio;
        protected float originalSize;
        /// <summary>
        /// originalSize is read from FormValue along the chosen axis before anything resizes it,
        /// and it serves as the full-length size in SetToValue.
        /// </summary>
        protected override void Awake()
        {
            if (axis == RectTransform.Axis.Vertical)
                originalSize = FormValue.sizeDelta.y;
            else
                originalSize = FormValue.sizeDelta.x;

            FormImage = FormValue.GetComponent<Image>();
            ToImage = ToValue.GetComponent<Image>();
        }

        /// <summary>
        /// For a drop from 50 to 10, From shows 10 and To spans up to 50 in DownColor; for a rise
        /// from 50 to 90, From shows 50 and To reaches 90 in UpColor.
        /// </summary>
        public void SetUpValue(float current, float afteradd, bool isRun)
        {
            if (afteradd < current)
            {
                SetFromValue(afteradd);
                SetToValue(current);
                ToImage.color = DownColor;
            }
            else
            {
                SetFromValue(current);
                SetToValue(afteradd);
                ToImage.color = UpColor;
            }

            if (isRun)
            {
                StartCoroutine(RunUpValue(current, afteradd, runTime));
            }
        }

        /// <summary>
        /// Only the text readout animates; the bars already show their final layout.
        /// </summary>
        protected IEnumerator RunUpValue(float current, float afteradd, float time)
        {
            float formcurrent = 0;
            float runcurrent = current;
            bool isAdd = false;
            if (current < afteradd)
            {
                isAdd = true;
                formcurrent = current;
            }
            else
            {
                formcurrent = afteradd;
                runcurrent = current;
            }

            float updurationOfMovement = 0.5F;
            float up_start = Time.time;
            float up_maxTravel = afteradd - current;
            float up_current = 0;

            do
            {
                // Elapsed seconds times 60 act as degrees: the loop runs until 90, which is 1.5
                // seconds, and the offset is the full difference times sin of those degrees, so it
                // eases out. At 0.75 s, 45 degrees gives 0.707, so a change from 50 to 90 shows
                // about 78.3.
                float traveled = (Time.time - up_start) * 60;
                if (traveled < 0)
                    up_current = 0;
                else
                    up_current = up_maxTravel * Mathf.Sin(Mathf.PI * traveled / 360f / updurationOfMovement);

                // Both branches yield the starting value current, so the shown value is current
                // plus the eased offset.
                float value = isAdd ? formcurrent : runcurrent;
                SetCurrentValue(value + up_current);
                yield return null;
            } while ((Time.time - up_start) * 60 < 180f * updurationOfMovement);

            // Snaps to the exact target, because the last frame's offset can fall short of it.
            SetCurrentValue(afteradd);

        }

        /// <summary>
        /// Shows value out of max, with nothing pending.
        /// </summary>
        public void InitValue(float value, float max)
        {
            this.max = max;
            // ratio is 1/max, so SetToValue's size is value/max of originalSize; a max of 100
            // gives a ratio of 0.01.
            ratio = 1f / max;
            SetFromValue(value);
            SetToValue(value);
            SetCurrentValue(value);
        }

        public void SetCurrentValue(float _value)
        {
            // The text shows the clamped value, so anything outside 0..max is never displayed.
            value = Mathf.Clamp(_value, 0, max);
            display.Text = string.Format("{0} /  {1}", value, max);
        }

        private void SetTip(float value)
        {
            if (value > 41f)
            {
                Tip.Text = Game.Data.Get<Fenratro.Data.StringTable>("").Text;
            }
            else if (value >= 21f && value <= 40f)
            {
                Tip.Text = Game.Data.Get<Fenratro.Data.StringTable>("").Text;
            }
            else if (value >= 1 && value <= 20f)
            {
                Tip.Text = Game.Data.Get<Fenratro.Data.StringTable>("").Text;
            }
            else
            {
                Tip.Text = Game.Data.Get<Fenratro.Data.StringTable>("").Text;
            }
        }

        public void SetFromValue(float value)
        {
            float temp = Mathf.Clamp(value, 0, max);
            FormImage.fillAmount = temp / max;
        }

        public void SetToValue(float value)
        {
            float temp = Mathf.Clamp(value, 0, max);
            // With max 100 and originalSize 200, a value of 90 sizes the To rect to 180 along the
            // axis.
            float size = temp * ratio * originalSize;
            ToValue.SetSizeWithCurrentAnchors(axis, size);
        }

        /// <summary>
        /// Editor context-menu presets: each starts at 50 of 100 and moves to 90 or to 10, with or
        /// without animation.
        /// </summary>
        [ContextMenu("SetUpValue")]
        public void SetUpValue()
        {
            InitValue(50, 100);
            SetUpValue(50, 90, false);
        }

        [ContextMenu("SetUpValueRun")]
        public void SetUpValueRun()
        {
            InitValue(50, 100);
            SetUpValue(50, 90, true);
        }

        [ContextMenu("SetDownValue")]
        public void SetDownValue()
        {
            InitValue(50, 100);
            SetUpValue(50, 10, false);
        }

        [ContextMenu("SetDownValueRun")]
        public void SetDownValueRun()
        {
            InitValue(50, 100);
            SetUpValue(50, 10, true);
        }
    }
}
