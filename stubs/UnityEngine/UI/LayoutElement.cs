// Stand-in for Unity's UnityEngine.UI.LayoutElement (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.UI
{
	// Overrides its GameObject's layout sizes (-1 = not set); ignoreLayout takes it out of its parent layout group.
	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : MonoBehaviour
	{
		public bool ignoreLayout { get; set; }
		public float minWidth { get; set; } = -1f;
		public float minHeight { get; set; } = -1f;
		public float preferredWidth { get; set; } = -1f;
		public float preferredHeight { get; set; } = -1f;
		public float flexibleWidth { get; set; } = -1f;
		public float flexibleHeight { get; set; } = -1f;
		public int layoutPriority { get; set; } = 1;
	}
}
