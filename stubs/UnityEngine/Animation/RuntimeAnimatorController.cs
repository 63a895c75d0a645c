// Stand-in for Unity's UnityEngine.RuntimeAnimatorController (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// The state machine an Animator runs; the stand-in runs none.
	public class RuntimeAnimatorController : Object
	{
	}
}
