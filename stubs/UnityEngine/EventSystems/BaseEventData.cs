// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>The data passed with an event-system event (selection events carry just this).</summary>
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
			this.eventSystem = eventSystem;
		}

		/// <summary>The EventSystem the event belongs to.</summary>
		public EventSystem eventSystem { get; private set; }

		/// <summary>True once a handler has called <see cref="Use"/>.</summary>
		public bool used { get; private set; }

		/// <summary>Marks the event as handled.</summary>
		public void Use()
		{
			used = true;
		}
	}
}
