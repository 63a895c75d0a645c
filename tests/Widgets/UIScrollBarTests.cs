/*
 * Tests the scroll bar, driven by a ScrollAdapter that reports 10 items, one item per scroll step
 * and four per page, with activity read from mActive. NewBar wires the bar's parts from the host,
 * fixes the thumb at 10 by 10 and runs a frame. It then records each Scroll event as old>new value
 * and each ScrollEnd as "End". The tests press, hold and drag the arrow, track and thumb buttons,
 * turn the wheel and call the scroll methods, then check values, thumb layout and part visibility.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIScrollBarTests : WidgetTestHost
	{
		private bool mActive = true;
		private UIScrollBar mBar;

		private UIScrollBar NewBar()
		{
			mBar = NewScrollBar(null);
			Part("Thumb").RectTransform.sizeDelta = new Vector2(10f, 10f);
			// One item of ten is 0.1 of the value range, which is the step seen in the arrow, drag
			// and wheel tests.
			mBar.Scrollable = new ScrollAdapter
			{
				ItemCountFunc = () => 10f,
				ItemsPerScrollFunc = () => 1f,
				ItemsPerPageFunc = () => 4f,
				ScrollActiveFunc = () => mActive,
				ScrollAction = v => v
			};
			Host.RunFrame();
			// Values use the invariant culture and at most two decimals, so the strings compare
			// alike under any locale.
			mBar.RegisterEvent(UIEvent.EventType.Scroll, e => mSeen.Add(string.Format(CultureInfo.InvariantCulture, "{0:0.##}>{1:0.##}",
				((UIOnScrollEvent)e).OldValue, ((UIOnScrollEvent)e).NewValue)));
			mBar.RegisterEvent(UIEvent.EventType.ScrollEnd, e => mSeen.Add("End"));
			return mBar;
		}

		private UIButton Part(string name)
		{
			return Host.GetField<UIButton>(mBar, "m_" + name);
		}

		[Theory]
		[InlineData("UpArrow", new[] { "0.5>0.4", "0.4>0.3", "0.3>0.2" })]
		[InlineData("DownArrow", new[] { "0.5>0.6", "0.6>0.7", "0.7>0.8" })]
		public void HeldArrowScrollsAnItemThenRepeatsAfterItsDelay(string arrow, string[] scrolls)
		{
			NewBar().ScrollTo(0.5f);
			mSeen.Clear();
			UIButton button = Part(arrow);
			button.OnPointerEnter(Ptr());
			button.OnPointerDown(Ptr());
			// Two one-second frames give only the press's single scroll; the three quarter-second
			// frames that follow add the repeats of 0.1 each.
			Host.RunFrames(2, 1f);
			Assert.Single(mSeen);
			Host.RunFrames(3, 0.25f);

			Assert.Equal(scrolls, mSeen);
		}

		[Theory]
		[InlineData(-80f, 0.9f, false)]
		[InlineData(40f, 0.1f, false)]
		[InlineData(-30f, 0.5f, false)]
		[InlineData(-80f, 0.9f, true)]
		[InlineData(40f, 0.1f, true)]
		public void TrackPressPagesTowardsThePress(float y, float value, bool horizontal)
		{
			NewBar().ScrollTo(0.5f);
			if (horizontal)
			{
				mBar.Orientation = UIScrollBar.ScrollOrientation.Horizontal;
			}
			Host.RunFrame();
			PointerEventData data = Ptr();
			// Turned a quarter to the left, the bar's downward is rightward.
			data.position = horizontal ? new Vector2(-y, 0f) : new Vector2(0f, y);
			data.pressEventCamera = mCamera.GetComponent<Camera>();

			Part("Track").OnPointerDown(data);

			// From 0.5, a press below the thumb pages four items to 0.9 and a press above it pages
			// to 0.1. The press at -30 falls where the thumb sits at 0.5, as the layout test
			// shows, so the value stays 0.5.
			Assert.Equal(value, mBar.Value, 4);
		}

		[Fact]
		public void ThumbDragAndWheelScrollByItems()
		{
			NewBar();
			UIButton thumb = Part("Thumb");
			thumb.OnPointerDown(Ptr());
			thumb.OnBeginDrag(Ptr());
			PointerEventData drag = Ptr();
			drag.delta = drag.position = new Vector2(0f, -10f);
			thumb.OnDrag(drag);
			thumb.OnEndDrag(drag);
			// The 10-unit drag moves one item (0>0.1), and the wheel delta of -2 then moves two
			// items (0.1>0.3).
			mBar.OnScroll(new PointerEventData(EventSystem.current) { scrollDelta = new Vector2(0f, -2f) });

			Assert.Equal(new[] { "0>0.1", "0.1>0.3" }, mSeen);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void EachFrameSizesAndPlacesTheThumbAndHidesPartsWithNothingToScroll(bool active)
		{
			NewBar().ScrollTo(0.5f);
			mActive = active;
			Host.RunFrame();

			RectTransform thumb = Part("Thumb").RectTransform;
			// The thumb keeps its width of 10 and gets a height of 40 for a page of 4 of the 10
			// items; at value 0.5 it sits at -30.
			Assert.Equal(new Vector2(10f, 40f), thumb.sizeDelta);
			Assert.Equal(new Vector2(0f, -30f), thumb.anchoredPosition);
			// When ScrollActiveFunc returns false, all four parts are deactivated; otherwise all
			// stay active.
			Assert.All(new[] { "UpArrow", "DownArrow", "Track", "Thumb" }, p => Assert.Equal(active, Part(p).gameObject.activeSelf));
		}

		[Fact]
		public void ScrollToScrollToItemAndResetSetTheValueAndTheEndFiresScrollEnd()
		{
			NewBar().ScrollToItem(5);
			mBar.ScrollTo(1f);
			Host.RunFrame();
			mBar.ResetScroll();

			// ScrollToItem(5) gives 0.5. The expected strings show an old value of 0 for each
			// scroll, and "End" only after the frame that follows reaching 1.
			Assert.Equal(new[] { "0>0.5", "0>1", "End", "0>0" }, mSeen);
		}

		[Fact]
		public void HorizontalOrientationTurnsTheBarSoItsThumbDragsAlongX()
		{
			NewBar().Orientation = UIScrollBar.ScrollOrientation.Horizontal;
			// Horizontal orientation turns the bar 90 degrees about the z axis.
			Assert.Equal(Quaternion.Euler(0f, 0f, 90f), mBar.transform.rotation);

			UIButton thumb = Part("Thumb");
			thumb.OnPointerDown(Ptr());
			thumb.OnBeginDrag(Ptr());
			foreach (float x in new[] { 20f, 0f })
			{
				PointerEventData drag = Ptr();
				drag.position = new Vector2(x, 0f);
				// The delta is measured from the host's mouse position, which is set after each
				// drag so that the next delta is relative to it.
				drag.delta = new Vector2(x - Input.mousePosition.x, 0f);
				thumb.OnDrag(drag);
				Host.SetMousePosition(drag.position);
				Host.RunFrames(2);
			}

			// Dragging to x 20 gives 0.3, and dragging back to x 0 returns the value to 0.
			Assert.Equal(new[] { "0>0.3", "0.3>0" }, mSeen);
		}
	}
}
