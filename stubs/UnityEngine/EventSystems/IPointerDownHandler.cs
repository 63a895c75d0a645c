// Stand-in for Unity's UnityEngine.EventSystems.IPointerDownHandler (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>Receives a pointer button pressed over the object.</summary>
	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}
