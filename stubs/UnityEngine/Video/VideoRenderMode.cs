// Stand-in for Unity's UnityEngine.Video.VideoRenderMode (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.Video
{
	/// <summary>Where a VideoPlayer puts its pictures.</summary>
	public enum VideoRenderMode
	{
		CameraFarPlane = 0,
		CameraNearPlane = 1,
		RenderTexture = 2,
		MaterialOverride = 3,
		APIOnly = 4,
	}
}
