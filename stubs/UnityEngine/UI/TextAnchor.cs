// Stand-in for Unity's UnityEngine.TextAnchor (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	/// <summary>Where content sits in its box; used as a layout group's child alignment (column = value % 3, row = value / 3).</summary>
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}
}
