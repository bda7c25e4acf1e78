/*
 * Draws a value bar that wraps every 200 units. The count of full laps picks a tint, and a from
 * and a to layer preview a gain or loss, optionally animated by triggers and a coroutine. Awake
 * caches the images and the bar's full length, so it must run before any setter. InitValue,
 * SetFromValue, SetToValue and RunUpValue live in another part of this partial class. The context
 * menu entries call them with fixed numbers from the inspector.
 */
using Fenratro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenratro.UI {
    public partial class WGValueRunBar : UIWidget {

        public Color UpColor;
        public Color DownColor;
        public RectTransform PreValue;
        protected Image PreImage;
        public RectTransform ToValue;
        protected Image ToImage = null;
        public RectTransform FormValue;
        protected Image ImageFilled = null;
        protected Image FormImage = null;
        public WGText display;

        public UIDynamic uidynamic = null;

        /// <summary>
        /// Lap colors, indexed by full laps minus one; there are five.
        /// </summary>
        Color[] valueColor = new Color[] { new Color(1.0f, 0.9137255f, 0.7686275f), new Color(1.0f, 0.9372549f, 0.2862745f), new Color(1.0f, 0.8196078f, 0.2862745f), new Color(1.0f, 0.7058824f, 0.2862745f), new Color(1.0f, 0.5490196f, 0.2862745f) };
        /// <summary>
        /// 値のMAX
        /// </summary>
        private const float barMax = 200;
        /// <summary>
        /// 自動値DOWN時間
        /// </summary>
        public float runTime = 2;


        [SerializeField]
        protected RectTransform.Axis axis;

        protected float value;
        protected float max;
        protected float ratio;
        protected float originalSize;
        /// <summary>
        /// originalSize is FormValue's size along the chosen axis, read once here.
        /// </summary>
        protected override void Awake() {
            if (axis == RectTransform.Axis.Vertical)
                originalSize = FormValue.sizeDelta.y;
            else
                originalSize = FormValue.sizeDelta.x;

            PreImage = PreValue.GetComponent<Image>();
            FormImage = FormValue.GetComponent<Image>();
            ToImage = ToValue.GetComponent<Image>();
        }

        /// <summary>
        /// A drop, where afteradd is not above current, sets from to afteradd, or to 0 when the
        /// stored value field lies 200 or more above afteradd. It sets to at current's position
        /// within its lap. A gain starts from current and stops at the lap end. uidynamic must be
        /// set whenever isRun is true.
        /// </summary>
        public void SetUpValue(float current, float afteradd, bool isRun) {
            if (afteradd <= current) {
                if (value - afteradd >= barMax)
                    SetFromValue(0);
                else
                    SetFromValue(afteradd);

                SetToValue(current % barMax);
                ToImage.color = DownColor;
                if (isRun)
                    uidynamic.SetTrigger("ValueDown");
            } else {
                SetFromValue(current);
                CalculateUpValueBar(current, afteradd);
                ToImage.color = UpColor;
                if (isRun)
                   uidynamic.SetTrigger("ValueUp");
            }
            if (isRun)
                StartCoroutine(RunUpValue(current, afteradd, runTime));
        }


        public void SetCurrentValue(float value) {
            // Clamping depends on max, so max must be set before this is called. The text below
            // uses the unclamped parameter; the lap count uses the clamped field.
            this.value = Mathf.Clamp(value, 0, max);

            // With max 1000 and value 450, n is 2, so PreImage shows and FormImage takes
            // valueColor[1]. Below 200, n is 0 and PreImage hides. A clamped value of 1200 or more
            // makes n exceed 5, past the palette.
            int n = (int)(this.value / barMax);
            float temp = value % barMax;
            float size = temp * ratio * originalSize;
            display.Text = string.Format("{0} /  {1}", value, max);

            int i = n - 1;
            if (i < 0) {
                PreImage.gameObject.SetActive(false);
            } else {
                PreImage.gameObject.SetActive(true);
                FormImage.color = valueColor[i];
            }
        }



        public void CalculateUpValueBar(float current, float afteradd) {
            // With 290 to 490, the lap start is 90 and the gain is 200. Their sum, 290, exceeds
            // 200, so to stops at 200. With 50 to 90, to is 90.
            float startfromn = current % barMax;
            float daltaN = afteradd - current;
            if (daltaN + startfromn > barMax) {
                SetToValue(barMax);
            } else {
                SetToValue(daltaN + startfromn);
            }
        }

        /// <summary>
        /// Each preset calls InitValue with the starting value and 1000, then SetUpValue with a
        /// gain or a drop. The Run variants pass isRun true.
        /// </summary>
        [ContextMenu("SetUpValue")]
        public void SetUpValue() {
            InitValue(50, 1000);
            SetUpValue(50, 90, false);
        }

        [ContextMenu("SetUpValueRun")]
        public void SetUpValueRun() {
            InitValue(50, 1000);
            SetUpValue(50, 90, true);
        }

        [ContextMenu("SetUpValue1")]
        public void SetUpValue1() {
            InitValue(290, 1000);
            SetUpValue(290, 490, false);
        }

        [ContextMenu("SetUpValueRun1")]
        public void SetUpValueRun1() {
            InitValue(290, 1000);
            SetUpValue(290, 490, true);
        }

        [ContextMenu("SetDownValue")]
        public void SetDownValue() {
            InitValue(50, 1000);
            SetUpValue(50, 10, false);
        }

        [ContextMenu("SetDownValue1")]
        public void SetDownValue1() {
            InitValue(290, 1000);
            SetUpValue(290, 90, false);
        }

        [ContextMenu("SetDownValueRun")]
        public void SetDownValueRun() {
            InitValue(50, 1000);
            SetUpValue(50, 10, true);
        }

        [ContextMenu("SetDownValueRun1")]
        public void SetDownValueRun1() {
            InitValue(290, 1000);
            SetUpValue(290, 90, true);
        }
    }
}
