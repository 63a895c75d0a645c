// Stand-in for Unity's UnityEngine.UI.ILayoutElement (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.UI
{
	/// <summary>
	/// Something that reports its sizes to the layout system. A value of -1 means "not set".
	/// <see cref="LayoutRebuilder.ForceRebuildLayoutImmediate"/> calls the two Calculate methods before the sizes are read.
	/// </summary>
	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}
}
