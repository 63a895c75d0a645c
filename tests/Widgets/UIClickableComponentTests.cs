/*
 * Tests the clickable widget's pointer handling. Each test builds one through NewClickable, which
 * activates it and records its LeftClick events into mSeen. The test then drives pointer enter,
 * down and up by hand and compares the recorded event strings or animator flags. The theory
 * crosses the clickable and disabled fields with whether the pointer entered; the double-click
 * test advances the host clock between clicks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using EventType = Carbon.UI.Unity.UIEvent.EventType;

namespace Carbon.UI.Unity.Tests
{
	public class UIClickableComponentTests : WidgetTestHost
	{
		private UIClickableComponent NewClickable(params (string, object)[] fields)
		{
			UIClickableComponent clickable = Wake(Make<UIClickableComponent>("C", null, fields));
			// Recording LeftClick here means every test sees plain clicks; tests that need more
			// event types add them with their own Record calls.
			Record(clickable, EventType.LeftClick);
			return clickable;
		}

		[Theory]
		[InlineData("m_Clickable", true, true, "C LeftClick")]
		[InlineData("m_Clickable", true, false, null)]
		[InlineData("m_Clickable", false, true, null)]
		[InlineData("m_Disabled", true, true, null)]
		public void DownAndUpWhileOverClick(string field, bool value, bool over, string expected)
		{
			UIClickableComponent clickable = NewClickable((field, value));
			PointerEventData data = Ptr();
			if (over)
			{
				clickable.OnPointerEnter(data);
			}
			clickable.OnPointerDown(data);
			clickable.OnPointerUp(data);

			// A null expected value means no event at all; only the row that is clickable, not
			// disabled and has the pointer over it records the single 'C LeftClick'.
			Assert.Equal(expected == null ? new string[0] : new[] { expected }, mSeen);
		}

		[Fact]
		public void HidingForgetsThePointer()
		{
			UIClickableComponent clickable = NewClickable();
			Record(clickable, EventType.MouseOut, EventType.GameObjectOnDisable);
			clickable.OnPointerEnter(Ptr());
			// Turning the object off and on must clear the over state, so the later down and up
			// produce no click and MouseOver ends false.
			clickable.gameObject.SetActive(false);
			clickable.gameObject.SetActive(true);
			clickable.OnPointerDown(Ptr());
			clickable.OnPointerUp(Ptr());

			Assert.False(clickable.MouseOver);
			Assert.Equal(new[] { "C MouseOut", "C GameObjectOnDisable" }, mSeen);
		}

		[Fact]
		public void SecondClickWithinHalfASecondAndAHandlerIsADoubleClick()
		{
			UIClickableComponent clickable = NewClickable();
			Record(clickable, EventType.DoubleLeftClick);
			Click(clickable);
			Click(clickable);
			// 0.6 seconds is past the half-second window, so the third click records a plain
			// LeftClick, and so does the fourth after another 0.6 seconds.
			Host.RunFrame(0.6f);
			Click(clickable);
			Host.RunFrame(0.6f);
			Click(clickable);

			Assert.Equal(new[] { "C LeftClick", "C DoubleLeftClick", "C LeftClick", "C LeftClick" }, mSeen);
		}

		[Fact]
		public void AnimatorGetsMouseDownOverAndClickableEachFrame()
		{
			Animator animator = Create<Animator>("Animator");
			UIClickableComponent clickable = NewClickable(("m_Animator", animator));
			clickable.OnPointerEnter(Ptr());
			clickable.OnPointerDown(Ptr());
			Host.RunFrame();
			Assert.True(animator.GetBool("MouseDown") && animator.GetBool("MouseOver") && animator.GetBool("Clickable"));

			// With Clickable off, the next frame must clear both MouseDown and Clickable on the
			// animator; MouseOver is not checked.
			clickable.Clickable = false;
			Host.RunFrame();

			Assert.False(animator.GetBool("MouseDown") || animator.GetBool("Clickable"));
		}
	}
}
