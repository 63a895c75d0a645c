// Stand-in for Unity's UnityEngine.Material (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	/// <summary>What a Renderer draws with: a colour and a main texture.</summary>
	public class Material : Object
	{
		public Material()
		{
			color = Color.white;
		}

		/// <summary>A copy of <paramref name="source"/> (its colour, texture and name).</summary>
		public Material(Material source)
		{
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
		}

		public Color color { get; set; }

		public Texture mainTexture { get; set; }
	}
}
