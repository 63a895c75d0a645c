// Stand-in for Unity's UnityEngine.UI.ILayoutElement (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.UI
{
	// Something that works out its layout sizes when LayoutRebuilder asks.
	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
	}
}
