// Stand-in for Unity's UnityEngine.KeyCode (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// Unity's numbering for the keys listed.
	public enum KeyCode
	{
		Escape = 27,
		Space = 32,
	}
}
