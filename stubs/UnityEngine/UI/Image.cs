// Stand-in for Unity's UnityEngine.UI.Image (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.UI
{
	/// <summary>Shows a sprite; as a Filled image it shows <see cref="fillAmount"/> of it.</summary>
	public class Image : Graphic
	{
		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3,
		}

		public enum FillMethod
		{
			Horizontal = 0,
			Vertical = 1,
			Radial90 = 2,
			Radial180 = 3,
			Radial360 = 4,
		}

		[SerializeField]
		private Sprite m_Sprite;
		[SerializeField]
		private Type m_Type = Type.Simple;
		[SerializeField]
		private FillMethod m_FillMethod = FillMethod.Radial360;
		[SerializeField]
		private float m_FillAmount = 1f;
		[SerializeField]
		private int m_FillOrigin;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Type type
		{
			get { return m_Type; }
			set { m_Type = value; }
		}

		public FillMethod fillMethod
		{
			get { return m_FillMethod; }
			set { m_FillMethod = value; }
		}

		/// <summary>The shown part, kept within 0..1 (1 by default).</summary>
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}

		/// <summary>The side the fill starts from (for Horizontal: 0 = left, 1 = right; for Vertical: 0 = bottom, 1 = top).</summary>
		public int fillOrigin
		{
			get { return m_FillOrigin; }
			set { m_FillOrigin = value; }
		}

		/// <summary>Gives the RectTransform the sprite's pixel size (anchors joined). Does nothing without a sprite.</summary>
		public override void SetNativeSize()
		{
			RectTransform rt = rectTransform;
			if (m_Sprite == null || rt == null)
			{
				return;
			}
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = m_Sprite.rect.size;
		}
	}
}
