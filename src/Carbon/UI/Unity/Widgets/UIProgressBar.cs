/*
 * Progress bar drawn by filling the required Image: Value sets fillAmount and Color tints it, and
 * each setter redraws only when the value actually changes. An optional end anchor is moved to sit
 * at the edge of the filled part. Awake pushes the serialized values to the Image once, because
 * deserialized fields skip the setters.
 */
using Carbon.Core.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Carbon.UI.Unity
{
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    public class UIProgressBar : UIWidgetComponent, IUIIncrementalComponent
    {
        [SerializeField] private RectTransform m_EndOfProgressAnchor;

        protected Image mImage;

        public Image Image => mImage ?? (mImage = GetComponent<Image>());
        [DataBindable]
        public float Value
        {
            get => m_Value;
            set
            {
                if (m_Value != value)
                {
                    m_Value = value;
                    UpdateValue();
                }
            }
        }

        [SerializeField, LinkedProperty(nameof(Value))] protected float m_Value;

        [DataBindable]
        public Color Color
        {
            get => m_Color;
            set
            {
                if (m_Color != value)
                {
                    m_Color = value;
                    UpdateColor();
                }
            }
        }

        [SerializeField, LinkedProperty(nameof(Color))] protected Color m_Color = Color.white;

        protected void Awake()
        {
            UpdateColor();
            UpdateValue();
        }

        private void UpdateColor()
        {
            Image.color = m_Color;
        }

        private void UpdateValue()
        {
            Image.fillAmount = m_Value;

            if (m_EndOfProgressAnchor != null)
            {
                SetAnchorPosition(m_Value);
            }
        }

        private void SetAnchorPosition(float percentFilled)
        {
            if (Image.fillMethod == Image.FillMethod.Horizontal)
            {
                // The offset is measured from the rect's centre: with width 200 and fillAmount
                // 0.75 the anchor goes to x = 50, and fillOrigin 1 mirrors it to -50. Any
                // non-horizontal fill method takes the height branch below.
                float position = (Image.fillAmount - 0.5f) * Image.rectTransform.rect.width;
                m_EndOfProgressAnchor.anchoredPosition = new Vector2(position * (Image.fillOrigin == 1 ? -1 : 1), 0);
            }
            else
            {
                float position = (Image.fillAmount - 0.5f) * Image.rectTransform.rect.height;
                m_EndOfProgressAnchor.anchoredPosition = new Vector2(0, position * (Image.fillOrigin == 1 ? -1 : 1));
            }
        }

        void IUIIncrementalComponent.SetIncrementalOutput(float starting, float ending, float maxValue, float percent, bool increasing)
        {
            // Maps the interpolated amount to a 0..1 fill: starting 10, ending 50, percent 0.5 and
            // maxValue 100 give (10 + 20) / 100 = 0.3. A maxValue of 0 shows a full bar instead of
            // dividing by zero.
            if (maxValue == 0)
            {
                Value= 1;
                return;
            }
            Value = ((starting) + ((ending - starting) * percent)) / maxValue;
        }
    }
}
