// Stand-in for Unity's UnityEngine.Texture2D (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
