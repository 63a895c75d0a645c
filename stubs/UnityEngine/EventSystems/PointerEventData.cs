// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// The data of a pointer (mouse) event. The host's part (or a test) fills it and calls the handler
	/// interfaces itself; every member is settable for that.
	/// </summary>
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
			button = InputButton.Left;
		}

		/// <summary>The mouse button of the event.</summary>
		public InputButton button { get; set; }

		/// <summary>The pointer's screen position.</summary>
		public Vector2 position { get; set; }

		/// <summary>How far the pointer moved since the last event.</summary>
		public Vector2 delta { get; set; }

		/// <summary>The scroll wheel's movement of this event.</summary>
		public Vector2 scrollDelta { get; set; }


		/// <summary>The camera of the canvas that was pressed (null for a screen-space overlay canvas).</summary>
		public Camera pressEventCamera { get; set; }

		/// <summary>The GameObject that received the press.</summary>
		public GameObject pointerPress { get; set; }

		/// <summary>The GameObject the pointer is over.</summary>
		public GameObject pointerEnter { get; set; }


		/// <summary>How many clicks in a row this press makes.</summary>
		public int clickCount { get; set; }



		public override string ToString()
		{
			return string.Format("PointerEventData(button: {0}, position: {1}, delta: {2}, scrollDelta: {3}, clickCount: {4})",
				button, position, delta, scrollDelta, clickCount);
		}
	}
}
