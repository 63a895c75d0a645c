// Stand-in for Unity's UnityEngine.UI.RawImage (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.UI
{
	/// <summary>Shows a texture as it is.</summary>
	public class RawImage : Graphic
	{
		[SerializeField]
		private Texture m_Texture;

		public Texture texture
		{
			get { return m_Texture; }
			set { m_Texture = value; }
		}

		/// <summary>
		/// Gives the RectTransform the texture's pixel size: the anchors are joined (anchorMax = anchorMin) and
		/// sizeDelta becomes (texture.width, texture.height). Does nothing without a texture.
		/// </summary>
		public override void SetNativeSize()
		{
			Texture tex = m_Texture;
			RectTransform rt = rectTransform;
			if (tex == null || rt == null)
			{
				return;
			}
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(tex.width, tex.height);
		}
	}
}
