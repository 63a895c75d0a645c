// Stand-in for Unity's UnityEngine.DrivenRectTransformTracker (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// Unity uses it to lock the properties a layout group drives in the Inspector; there is no Inspector here.
	public struct DrivenRectTransformTracker
	{
		public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
		{
		}
	}
}
