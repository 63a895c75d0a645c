// Stand-in for Unity's UnityEngine.RectOffset (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	[Serializable]
	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}
}
