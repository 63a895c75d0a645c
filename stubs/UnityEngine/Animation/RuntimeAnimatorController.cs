// Stand-in for Unity's UnityEngine.RuntimeAnimatorController (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	/// <summary>The state machine an Animator runs. The stand-in has no states: it is a named asset reference.</summary>
	public class RuntimeAnimatorController : Object
	{
	}
}
