// Stand-in for Unity's UnityEngine.Material (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	public class Material : Object
	{
		public Color color { get; set; } = Color.white;

		public Texture mainTexture { get; set; }
	}
}
