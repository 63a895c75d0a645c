// Stand-in for Unity's UnityEngine.UI.Slider (the Unity host is not available here); written from this project's callers.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// A value between <see cref="minValue"/> and <see cref="maxValue"/>. Setting <see cref="value"/> (or a bound that
	/// moves the value into range) raises <see cref="onValueChanged"/> with the new value when the value changes.
	/// The user dragging the handle is the host's part: it sets <see cref="value"/>.
	/// </summary>
	public class Slider : MonoBehaviour
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		[SerializeField]
		private float m_MinValue = 0f;
		[SerializeField]
		private float m_MaxValue = 1f;
		[SerializeField]
		private bool m_WholeNumbers;
		[SerializeField]
		private float m_Value;
		[SerializeField]
		private SliderEvent m_OnValueChanged = new SliderEvent();

		public float minValue
		{
			get { return m_MinValue; }
			set
			{
				if (m_MinValue != value)
				{
					m_MinValue = value;
					Set(m_Value, true);
				}
			}
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set
			{
				if (m_MaxValue != value)
				{
					m_MaxValue = value;
					Set(m_Value, true);
				}
			}
		}

		/// <summary>When set, the value is rounded to a whole number.</summary>
		public bool wholeNumbers
		{
			get { return m_WholeNumbers; }
			set
			{
				if (m_WholeNumbers != value)
				{
					m_WholeNumbers = value;
					Set(m_Value, true);
				}
			}
		}

		/// <summary>The value, clamped to [minValue, maxValue] (and rounded when wholeNumbers).</summary>
		public virtual float value
		{
			get { return m_Value; }
			set { Set(value, true); }
		}

		public SliderEvent onValueChanged
		{
			get { return m_OnValueChanged ?? (m_OnValueChanged = new SliderEvent()); }
			set { m_OnValueChanged = value; }
		}

		/// <summary>Sets the value (clamped) without raising onValueChanged.</summary>
		public virtual void SetValueWithoutNotify(float input)
		{
			Set(input, false);
		}

		protected virtual void Set(float input, bool sendCallback)
		{
			float newValue = ClampValue(input);
			if (m_Value == newValue)
			{
				return;
			}
			m_Value = newValue;
			if (sendCallback)
			{
				onValueChanged.Invoke(newValue);
			}
		}

		private float ClampValue(float input)
		{
			float result = input;
			if (result < m_MinValue)
			{
				result = m_MinValue;
			}
			else if (result > m_MaxValue)
			{
				result = m_MaxValue;
			}
			if (m_WholeNumbers)
			{
				result = (float)Math.Round(result, MidpointRounding.ToEven);
			}
			return result;
		}
	}
}
