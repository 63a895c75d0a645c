// Stand-in for Unity's UnityEngine.Events.UnityAction<T0> (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);
}
