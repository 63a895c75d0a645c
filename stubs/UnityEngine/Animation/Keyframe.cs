// Stand-in for Unity's UnityEngine.Keyframe (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}

		public float time { get; }
		public float value { get; }
	}
}
