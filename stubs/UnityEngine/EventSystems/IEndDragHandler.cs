// Stand-in for Unity's UnityEngine.EventSystems.IEndDragHandler (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the end of a drag that began on the object.</summary>
	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}
