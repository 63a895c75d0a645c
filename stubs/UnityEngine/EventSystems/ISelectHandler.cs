// Stand-in for Unity's UnityEngine.EventSystems.ISelectHandler (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the object becoming the EventSystem's selected object.</summary>
	public interface ISelectHandler
	{
		void OnSelect(BaseEventData eventData);
	}
}
