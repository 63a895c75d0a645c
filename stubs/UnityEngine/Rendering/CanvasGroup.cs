// Stand-in for Unity's UnityEngine.CanvasGroup (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	/// <summary>Fades and blocks a UI sub-tree as a whole.</summary>
	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField]
		private float m_Alpha = 1f;
		[SerializeField]
		private bool m_Interactable = true;
		[SerializeField]
		private bool m_BlocksRaycasts = true;

		/// <summary>Opacity, kept within 0..1.</summary>
		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public bool blocksRaycasts
		{
			get { return m_BlocksRaycasts; }
			set { m_BlocksRaycasts = value; }
		}
	}
}
