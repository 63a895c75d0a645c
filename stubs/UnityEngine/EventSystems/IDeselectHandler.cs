// Stand-in for Unity's UnityEngine.EventSystems.IDeselectHandler (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the object ceasing to be the EventSystem's selected object.</summary>
	public interface IDeselectHandler
	{
		void OnDeselect(BaseEventData eventData);
	}
}
