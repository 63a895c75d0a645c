// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}
}
