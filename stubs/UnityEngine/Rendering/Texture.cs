// Stand-in for Unity's UnityEngine.Texture (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// Holds no pixels, only the size.
	public class Texture : Object
	{
		protected Texture()
		{
		}

		public int width { get; protected set; }
		public int height { get; protected set; }
	}
}
