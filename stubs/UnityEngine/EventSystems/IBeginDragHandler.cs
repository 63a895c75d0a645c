// Stand-in for Unity's UnityEngine.EventSystems.IBeginDragHandler (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the start of a drag that began on the object.</summary>
	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}
}
