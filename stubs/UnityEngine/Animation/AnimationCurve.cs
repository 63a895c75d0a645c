// Stand-in for Unity's UnityEngine.AnimationCurve (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	// Interpolates linearly between neighbouring keys (no tangents) and holds the end keys' values outside them; an empty
	// curve evaluates to 0.
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField]
		private Keyframe[] m_Curve = new Keyframe[0];

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			AnimationCurve curve = new AnimationCurve();
			curve.m_Curve = new[] { new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd) };
			return curve;
		}

		public float Evaluate(float time)
		{
			if (m_Curve.Length == 0)
			{
				return 0f;
			}
			if (time <= m_Curve[0].time)
			{
				return m_Curve[0].value;
			}
			for (int i = 1; i < m_Curve.Length; i++)
			{
				Keyframe from = m_Curve[i - 1];
				Keyframe to = m_Curve[i];
				if (time <= to.time)
				{
					return from.value + (to.value - from.value) * (time - from.time) / (to.time - from.time);
				}
			}
			return m_Curve[m_Curve.Length - 1].value;
		}
	}
}
