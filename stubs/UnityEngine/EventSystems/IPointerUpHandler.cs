// Stand-in for Unity's UnityEngine.EventSystems.IPointerUpHandler (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the release of a pointer button that was pressed over the object.</summary>
	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
