using System;
using UnityEngine;
using UnityEngine.UI;

namespace Carbon.UI.Unity
{
    public class UISlider : UIWidgetComponent
    {
        [SerializeField]
        [LinkedProperty("Value")]
        protected float m_Value;

        private Slider mSlider;
        private Slider Slider { get => mSlider ?? (mSlider = GetComponentInChildren<Slider>()); }
        [DataBindable]
        public float Value
        {
            get => m_Value;
            set
            {
                if (m_Value != value)
                {
                    m_Value         = value;
                    mEditingSlider = true;
                    Slider.value    = m_Value;
                    mEditingSlider = false;
                }
            }
        }

#if UNITY_2018_1_OR_NEWER
        private Range mRange;

        [DataBindable]
        public Range SliderRange
        {
            get => mRange;
            set
            {
                if (!mRange.Equals(value))
                {
                    mRange                  = value;
                    mEditingSlider         = true;
                    Slider.minValue         = mRange.Current;
                    Slider.maxValue         = mRange.Max;
                    Slider.value            = m_Value;
                    mEditingSlider         = false;
                }
            }
        }
#endif

        private bool mEditingSlider;

        protected override void Start()
        {
#if UNITY_2018_1_OR_NEWER
            mRange                          = new Range(Slider.minValue, Slider.maxValue);
#endif
            Slider.onValueChanged.AddListener(HandleSliderChanged);
            base.Start();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (Slider != null)
            {
                Slider.onValueChanged.RemoveListener(HandleSliderChanged);
            }
        }

        private void HandleSliderChanged(float newValue)
        {
            if (mInitialized && !mEditingSlider && newValue != m_Value)
            {
                FireEvent(UIChangeFloatValueEvent.Get(this, newValue));
            }
        }

    }
}
