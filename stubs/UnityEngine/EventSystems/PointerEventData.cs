// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	// Filled by the host's part (or a test), which calls the handler interfaces itself.
	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2,
		}

		public PointerEventData(EventSystem eventSystem)
			: base(eventSystem)
		{
		}

		public InputButton button { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 scrollDelta { get; set; }
		public Camera pressEventCamera { get; set; }
	}
}
