// Stand-in for Unity's UnityEngine.Keyframe (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	/// <summary>A point of an <see cref="AnimationCurve"/>.</summary>
	[Serializable]
	public struct Keyframe
	{
		[SerializeField]
		private float m_Time;
		[SerializeField]
		private float m_Value;

		public Keyframe(float time, float value)
		{
			m_Time = time;
			m_Value = value;
		}

		public float time { get { return m_Time; } set { m_Time = value; } }

		public float value { get { return m_Value; } set { m_Value = value; } }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "Keyframe({0}, {1})", m_Time, m_Value);
		}
	}
}
