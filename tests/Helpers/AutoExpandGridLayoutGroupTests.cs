/*
 * Checks the grid layout group that widens each cell so a row of columns fills the grid's inner
 * width, while cell height stays at cellSize. A 320 by 100 grid with 50 by 30 cells and 10 by 5
 * spacing holds five children, one of them inactive, and only the four active ones are laid out
 * and tracked. Each test sets the constraint, count, corner and axis through Layout and forces a
 * rebuild. AssertCells then compares each tracked cell's position and size with the expected
 * values.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Grid = Carbon.UI.Unity.AutoExpandGridLayoutGroup;

namespace Carbon.UI.Unity.Tests
{
	public class AutoExpandGridLayoutGroupTests : UITestHost
	{
		private readonly Grid mGrid;
		/// <summary>
		/// Holds the four active cells in sibling order, so children 0, 1, 3 and 4 land at indexes
		/// 0 to 3.
		/// </summary>
		private readonly RectTransform[] mCells = new RectTransform[4];

		public AutoExpandGridLayoutGroupTests()
		{
			mGrid = Create<Grid>("Grid");
			mGrid.rectTransform.sizeDelta = new Vector2(320f, 100f);
			mGrid.cellSize = new Vector2(50f, 30f);
			mGrid.spacing = new Vector2(10f, 5f);
			for (int i = 0; i < 5; i++)
			{
				// Child 2 is created inactive, so the grid must skip it when placing and counting
				// cells.
				RectTransform cell = (RectTransform)Create<LayoutElement>("Cell" + i, mGrid, i != 2).transform;
				cell.pivot = Vector2.up;
				if (i != 2)
				{
					mCells[i < 2 ? i : i - 1] = cell;
				}
			}
		}

		private void Layout(Grid.Constraint constraint, int count, Grid.Corner corner, Grid.Axis axis)
		{
			mGrid.constraint = constraint;
			mGrid.constraintCount = count;
			mGrid.startCorner = corner;
			mGrid.startAxis = axis;
			// The rebuild runs at once, so positions and layout sizes can be read without running
			// a frame.
			LayoutRebuilder.ForceRebuildLayoutImmediate(mGrid.rectTransform);
		}

		private void AssertCells(float width, params float[] xy)
		{
			for (int i = 0; i < mCells.Length; i++)
			{
				// Expected y offsets are given as distances down and negated here, because rows go
				// down from a top-left pivot.
				Assert.Equal(new Vector2(xy[2 * i], -xy[2 * i + 1]), mCells[i].anchoredPosition);
				Assert.Equal(new Vector2(width, 30f), mCells[i].sizeDelta);
			}
		}

		[Fact]
		public void FixedColumnsExpandCellsToTheWidthInRowsOfActiveChildren()
		{
			Layout(Grid.Constraint.FixedColumnCount, 3, Grid.Corner.UpperLeft, Grid.Axis.Horizontal);

			// Three columns share 320 less two 10-wide gaps, giving 100 each at x 0, 110 and 220,
			// and the fourth cell wraps to y 30 + 5 = 35.
			AssertCells(100f, 0, 0, 110, 0, 220, 0, 0, 35);
			// The inactive child keeps a new RectTransform's 100 by 100 size.
			Assert.Equal(new Vector2(100f, 100f), ((RectTransform)mGrid.transform.GetChild(2)).sizeDelta);
			// 3*50 + 2*10 = 170 wide and 2*30 + 5 = 65 high, with cells counted at their
			// unexpanded size.
			Assert.Equal((170f, 170f, 65f), (mGrid.minWidth, mGrid.preferredWidth, mGrid.minHeight));
		}

		[Fact]
		public void ExpandedCellsFillTheWidthInsidePaddingWhateverTheAlignment()
		{
			mGrid.padding.left = 10;
			mGrid.padding.right = 20;
			Host.SetField(mGrid, "m_ChildAlignment", TextAnchor.UpperRight);
			Layout(Grid.Constraint.FixedColumnCount, 3, Grid.Corner.UpperLeft, Grid.Axis.Horizontal);

			// 320 less 30 of padding and 20 of spacing leaves 90 per cell; the row already fills
			// the width, so right alignment does not move it.
			AssertCells(90f, 10, 0, 110, 0, 210, 0, 10, 35);
		}

		/// <summary>
		/// With three columns and a vertical start, cells fill columns of two, so only two columns
		/// of (320-10)/2 = 155 are used; in flexible mode three 35-high rows fit in 100, so the
		/// fourth cell starts a second column.
		/// </summary>
		[Theory]
		[InlineData(Grid.Constraint.FixedColumnCount, 3, Grid.Corner.LowerRight, Grid.Axis.Horizontal, 100f, 170f, 170f, 65f, new float[] { 220, 35, 110, 35, 0, 35, 220, 0 })]
		[InlineData(Grid.Constraint.FixedColumnCount, 3, Grid.Corner.UpperLeft, Grid.Axis.Vertical, 155f, 170f, 170f, 65f, new float[] { 0, 0, 0, 35, 165, 0, 165, 35 })]
		[InlineData(Grid.Constraint.FixedRowCount, 2, Grid.Corner.UpperLeft, Grid.Axis.Horizontal, 155f, 110f, 110f, 65f, new float[] { 0, 0, 165, 0, 0, 35, 165, 35 })]
		[InlineData(Grid.Constraint.Flexible, 1, Grid.Corner.UpperLeft, Grid.Axis.Vertical, 155f, 50f, 110f, 30f, new float[] { 0, 0, 0, 35, 0, 70, 165, 0 })]
		public void CornerAxisAndConstraintPlaceCellsAsComputed(Grid.Constraint constraint, int count, Grid.Corner corner, Grid.Axis axis, float width, float minWidth, float preferredWidth, float minHeight, float[] xy)
		{
			Layout(constraint, count, corner, axis);

			AssertCells(width, xy);
			Assert.Equal((minWidth, preferredWidth, minHeight), (mGrid.minWidth, mGrid.preferredWidth, mGrid.minHeight));
		}
	}
}
