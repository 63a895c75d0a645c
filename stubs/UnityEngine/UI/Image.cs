// Stand-in for Unity's UnityEngine.UI.Image (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public enum FillMethod
		{
			Horizontal = 0,
			Vertical = 1,
			Radial360 = 4,
		}

		private float m_FillAmount = 1f;

		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		public int fillOrigin { get; set; }
	}
}
