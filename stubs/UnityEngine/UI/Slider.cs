// Stand-in for Unity's Slider (UnityEngine.UI): a value kept between minValue and maxValue,
// reporting each change through onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue = 0f;
        public float maxValue = 1f;

        [SerializeField] private float m_Value;

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>Sets the value without reporting it.</summary>
        public void SetValueWithoutNotify(float input) => m_Value = Mathf.Clamp(input, minValue, maxValue);
    }
}
