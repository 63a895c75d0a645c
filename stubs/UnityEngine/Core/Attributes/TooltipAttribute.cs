// Stand-in for Unity's UnityEngine.TooltipAttribute (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	public class TooltipAttribute : PropertyAttribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}
}
