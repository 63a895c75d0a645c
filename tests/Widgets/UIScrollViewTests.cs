/*
 * Tests the scroll view, which moves a content RectTransform as its scroll bar changes. NewView
 * creates the view, a content child of the given size and a host-built scroll bar, and sets the
 * bar into the named vertical or horizontal field. Waking is left to the test. The tests then
 * check the content's anchored position and size.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIScrollViewTests : WidgetTestHost
	{
		private UIScrollBar mBar;
		private RectTransform mContent;

		private UIScrollView NewView(string barField, Vector2 contentSize, params (string, object)[] fields)
		{
			UIScrollView view = Make<UIScrollView>("View", null, fields);
			mContent = Create<RectTransform>("Content", view);
			mContent.sizeDelta = contentSize;
			mBar = NewScrollBar(view);
			Host.SetField(view, barField, mBar);
			Host.SetField(view, "m_Content", mContent);
			return view;
		}

		[Theory]
		[InlineData(300f, false, -50f, 300f)]
		[InlineData(300f, true, -150f, 300f)]
		[InlineData(50f, false, -50f, 100f)]
		public void VerticalScrollMovesTallContentByValueTimesOverflow(float height, bool autoScroll, float y, float shownHeight)
		{
			// With AutoScroll the same value moves the 300-high content three times as far (-150
			// against -50); content 50 high is shown at height 100.
			Wake(NewView("m_VerticalScrollBar", new Vector2(100f, height))).AutoScroll = autoScroll;

			mBar.ScrollTo(0.5f);

			Assert.Equal(y, mContent.anchoredPosition.y, 3);
			Assert.Equal(shownHeight, mContent.rect.height);
		}

		[Theory]
		[InlineData("Disable", -100f)]
		[InlineData("RightToLeft", 100f)]
		public void HorizontalScrollMovesWideContentPerDirection(string direction, float x)
		{
			// RightToLeft moves the content the opposite way to Disable: +100 against -100.
			Wake(NewView("m_HorizontalScrollBar", new Vector2(300f, 100f), ("m_HorizontalDirection", direction)));

			mBar.ScrollTo(0.5f);

			Assert.Equal(x, mContent.anchoredPosition.x, 3);
			// Being set as the horizontal bar gives the bar horizontal orientation.
			Assert.Equal(UIScrollBar.ScrollOrientation.Horizontal, mBar.Orientation);
		}

		[Fact]
		public void ResetScrollViewGoesBackToTheStart()
		{
			UIScrollView view = Wake(NewView("m_VerticalScrollBar", new Vector2(100f, 300f)));
			mBar.ScrollTo(0.5f);

			view.ResetScrollView(null);

			Assert.Equal(0f, mBar.Value);
			// Resetting puts the anchored position back equal to the content pivot.
			Assert.Equal(mContent.pivot, mContent.anchoredPosition);
		}

		[Fact]
		public void ListContentTakesTheWheelThroughTheViewAndItsResizeResetsTheView()
		{
			UIScrollView view = NewView("m_VerticalScrollBar", new Vector2(100f, 300f));
			UIList list = mContent.gameObject.AddComponent<UIList>();
			// With zero max items the list makes no items, yet its wheel scroll must still reach
			// the view.
			Host.SetField(list, "m_MaxItems", 0);
			Host.SetField(list, "m_ScrollView", view);
			Wake(view);

			((IScrollHandler)list).OnScroll(new PointerEventData(EventSystem.current) { scrollDelta = new Vector2(0f, -1f) });
			// One wheel step moves 25 units of the 300-unit content, which is a value of 25/300.
			Assert.Equal(25f / 300f, mBar.Value, 4);
			// Refiltering resizes the list, and the view must go back to 0.
			list.SetFilter(d => true, true);

			Assert.Equal(0f, mBar.Value);
		}
	}
}
