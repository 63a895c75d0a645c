// Stand-in for Unity's UnityEngine.RenderTexture (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	/// <summary>A texture something renders into (e.g. a VideoPlayer's target).</summary>
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		/// <summary>Bits of the depth buffer, as given to the constructor.</summary>
		public int depth { get; set; }
	}
}
