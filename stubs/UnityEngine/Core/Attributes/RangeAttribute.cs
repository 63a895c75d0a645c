// Stand-in for Unity's UnityEngine.RangeAttribute (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	public sealed class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}
}
