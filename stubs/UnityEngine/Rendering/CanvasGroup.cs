// Stand-in for Unity's UnityEngine.CanvasGroup (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// Fades and blocks a UI sub-tree as a whole.
	public sealed class CanvasGroup : Behaviour
	{
		private float m_Alpha = 1f;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp01(value); }
		}

		public bool blocksRaycasts { get; set; } = true;
	}
}
