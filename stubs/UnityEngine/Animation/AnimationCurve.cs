// Stand-in for Unity's UnityEngine.AnimationCurve (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A curve through keyframes. The stand-in interpolates LINEARLY between neighbouring keys (it keeps no tangents)
	/// and holds the first/last key's value outside the keys' time range. An empty curve evaluates to 0.
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField]
		private Keyframe[] m_Curve;

		public AnimationCurve()
		{
			m_Curve = new Keyframe[0];
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		/// <summary>A copy of the keys, sorted by time. Setting replaces them all (they are sorted by time).</summary>
		public Keyframe[] keys
		{
			get
			{
				Keyframe[] copy = new Keyframe[Keys.Length];
				Array.Copy(Keys, copy, copy.Length);
				return copy;
			}
			set
			{
				Keyframe[] sorted = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				// Stable sort by time (keys given in order stay in order)
				List<Keyframe> list = new List<Keyframe>(sorted);
				for (int i = 1; i < list.Count; i++)
				{
					Keyframe key = list[i];
					int j = i - 1;
					while (j >= 0 && list[j].time > key.time)
					{
						list[j + 1] = list[j];
						j--;
					}
					list[j + 1] = key;
				}
				m_Curve = list.ToArray();
			}
		}

		public int length
		{
			get { return Keys.Length; }
		}

		public Keyframe this[int index]
		{
			get { return Keys[index]; }
		}

		/// <summary>Adds a key and returns its index, or -1 when a key already sits at that time.</summary>
		public int AddKey(float time, float value)
		{
			Keyframe[] current = Keys;
			int index = 0;
			while (index < current.Length && current[index].time < time)
			{
				index++;
			}
			if (index < current.Length && current[index].time == time)
			{
				return -1;
			}
			Keyframe[] grown = new Keyframe[current.Length + 1];
			Array.Copy(current, 0, grown, 0, index);
			grown[index] = new Keyframe(time, value);
			Array.Copy(current, index, grown, index + 1, current.Length - index);
			m_Curve = grown;
			return index;
		}

		public float Evaluate(float time)
		{
			Keyframe[] current = Keys;
			if (current.Length == 0)
			{
				return 0f;
			}
			if (time <= current[0].time)
			{
				return current[0].value;
			}
			int last = current.Length - 1;
			if (time >= current[last].time)
			{
				return current[last].value;
			}
			for (int i = 1; i <= last; i++)
			{
				if (time <= current[i].time)
				{
					Keyframe from = current[i - 1];
					Keyframe to = current[i];
					float span = to.time - from.time;
					if (span <= 0f)
					{
						return to.value;
					}
					float t = (time - from.time) / span;
					return from.value + (to.value - from.value) * t;
				}
			}
			return current[last].value;
		}

		private Keyframe[] Keys
		{
			get { return m_Curve ?? (m_Curve = new Keyframe[0]); }
		}
	}
}
