// Stand-in for Unity's UnityEngine.EventSystems.IDragHandler (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>Receives each pointer move of a drag that began on the object.</summary>
	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}
