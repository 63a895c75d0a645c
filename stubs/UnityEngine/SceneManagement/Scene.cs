// Stand-in for Unity's UnityEngine.SceneManagement.Scene (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.SceneManagement
{
	// A handle to a loaded scene; the stand-in loads no scenes.
	public struct Scene
	{
	}
}
