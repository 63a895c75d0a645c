// Stand-in for Unity's UnityEngine.Playables.PlayState (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.Playables
{
	/// <summary>Whether a PlayableDirector is playing.</summary>
	public enum PlayState
	{
		Paused = 0,
		Playing = 1,
	}
}
