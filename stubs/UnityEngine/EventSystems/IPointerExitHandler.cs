// Stand-in for Unity's UnityEngine.EventSystems.IPointerExitHandler (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the pointer leaving the object.</summary>
	public interface IPointerExitHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}
