// Stand-in for Unity's UnityEngine.UI.Graphic (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.UI
{
	/// <summary>Base of the UI elements that draw something (Image, RawImage, text). Lives on a RectTransform.</summary>
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField]
		private Color m_Color = Color.white;

		/// <summary>The tint the element is drawn with (white by default).</summary>
		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		/// <summary>The RectTransform of the element's GameObject.</summary>
		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		/// <summary>Sizes the RectTransform to the element's natural size; elements without one leave it as it is.</summary>
		public virtual void SetNativeSize()
		{
		}
	}
}
