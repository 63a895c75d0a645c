// Stand-in for Unity's UnityEngine.Sprite (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	/// <summary>A region of a texture drawn by an Image.</summary>
	public sealed class Sprite : Object
	{
		private Sprite()
		{
		}

		/// <summary>The texture the sprite is cut from (null for a blank placeholder).</summary>
		public Texture2D texture { get; private set; }

		/// <summary>The sprite's region of the texture, in pixels.</summary>
		public Rect rect { get; private set; }

		/// <summary>The pivot, relative to the region (0..1).</summary>
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.texture = texture;
			sprite.rect = rect;
			sprite.pivot = pivot;
			return sprite;
		}
	}
}
