// Stand-in for Unity's UnityEngine.RenderTexture (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// A texture something renders into (e.g. a VideoPlayer's target).
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}
}
