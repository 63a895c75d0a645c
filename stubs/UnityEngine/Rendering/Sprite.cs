// Stand-in for Unity's UnityEngine.Sprite (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// A region of a texture; callers only hold references to it.
	public sealed class Sprite : Object
	{
	}
}
