// Stand-in for Unity's UnityEngine.EventSystems.IScrollHandler (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the scroll wheel while the pointer is over the object.</summary>
	public interface IScrollHandler
	{
		void OnScroll(PointerEventData eventData);
	}
}
