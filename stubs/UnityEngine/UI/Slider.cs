// Stand-in for Unity's UnityEngine.UI.Slider (the Unity host is not available here); written from this project's callers.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	// The user dragging the handle is the host's part: it sets value.
	public class Slider : MonoBehaviour
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		private float m_Value;

		/// <summary>
		/// Unlike Unity, changing bounds doesn't re-clamp value.
		/// </summary>
		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;
		public SliderEvent onValueChanged { get; } = new SliderEvent();

		// Clamped to [minValue, maxValue]; a change raises onValueChanged.
		public float value
		{
			get { return m_Value; }
			set
			{
				float clamped = Mathf.Clamp(value, minValue, maxValue);
				if (m_Value != clamped)
				{
					m_Value = clamped;
					onValueChanged.Invoke(clamped);
				}
			}
		}
	}
}
