// Stand-in for Unity's UnityEngine.UI.GridLayoutGroup (the Unity host is not available here); written from this project's callers.
namespace UnityEngine.UI
{
	// Holds the grid settings that callers read; no caller needs the grid to place its children, so it places none.
	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint
		{
			Flexible = 0,
			FixedColumnCount = 1,
			FixedRowCount = 2,
		}

		[SerializeField]
		protected Vector2 m_Spacing = Vector2.zero;

		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Constraint constraint { get; set; }
		public int constraintCount { get; set; } = 2;

		public Vector2 spacing
		{
			get { return m_Spacing; }
		}

		public override void CalculateLayoutInputVertical()
		{
		}

		public override void SetLayoutHorizontal()
		{
		}

		public override void SetLayoutVertical()
		{
		}
	}
}
