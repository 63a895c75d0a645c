// Stand-in for Unity's UnityEngine.EventSystems.IPointerEnterHandler (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the pointer entering the object.</summary>
	public interface IPointerEnterHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}
}
