// Stand-in for Unity's UnityEngine.Texture (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	/// <summary>Base of the texture types. The stand-in holds no pixels, only the size.</summary>
	public class Texture : Object
	{
		protected Texture()
		{
		}

		/// <summary>Width in pixels (settable in the stand-in).</summary>
		public virtual int width { get; set; }

		/// <summary>Height in pixels (settable in the stand-in).</summary>
		public virtual int height { get; set; }
	}
}
