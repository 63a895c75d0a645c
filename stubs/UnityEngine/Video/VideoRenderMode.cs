// Stand-in for Unity's UnityEngine.Video.VideoRenderMode (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.Video
{
	public enum VideoRenderMode
	{
		RenderTexture = 2,
	}
}
