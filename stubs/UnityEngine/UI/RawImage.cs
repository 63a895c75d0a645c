// Stand-in for Unity's UnityEngine.UI.RawImage (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.UI
{
	public class RawImage : Graphic
	{
		public Texture texture { get; set; }

		// Gives the RectTransform the texture's pixel size, anchors joined; does nothing without a texture.
		public void SetNativeSize()
		{
			if (texture == null)
			{
				return;
			}
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
		}
	}
}
