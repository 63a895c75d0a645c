// Stand-in for Unity's UnityEngine.HeaderAttribute (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	public class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header)
		{
		}
	}
}
