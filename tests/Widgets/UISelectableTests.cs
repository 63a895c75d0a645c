/*
 * Tests selectable behaviour through a UIButton whose style child holds an Animator. The theory
 * sets Selected, Disabled, pointer-over and a pressed button, runs one frame and reads the
 * animator's integer "state". Other tests swap styles and press keys through the host.
 */
using UnityEngine;
using Xunit;
using Btn = UnityEngine.EventSystems.PointerEventData.InputButton;

namespace Carbon.UI.Unity.Tests
{
	public class UISelectableTests : WidgetTestHost
	{
		private Animator mAnimator;

		private UIButton NewButton(params (string, object)[] fields)
		{
			UIButton button = Make<UIButton>("B", null, fields);
			mAnimator = Create<Animator>("Style", button);
			return Wake(button);
		}

		/// <summary>
		/// Rows give selected, disabled, over, pressed (-1 none, 0 left, 1 right), invert and the
		/// expected state. Unselected states are 0 idle, 1 over or a press without over, 2 over and
		/// pressed, 3 disabled; selected rows give 4 to 7. A right press counts as a press only
		/// when inverted.
		/// </summary>
		[Theory]
		[InlineData(false, false, false, -1, false, 0)]
		[InlineData(false, false, true, -1, false, 1)]
		[InlineData(false, false, true, 0, false, 2)]
		[InlineData(false, false, false, 0, false, 1)]
		[InlineData(false, true, true, 0, false, 3)]
		[InlineData(true, false, false, -1, false, 4)]
		[InlineData(true, false, true, -1, false, 5)]
		[InlineData(true, false, true, 0, false, 6)]
		[InlineData(true, true, false, -1, false, 7)]
		[InlineData(false, false, true, 1, false, 1)]
		[InlineData(false, false, true, 1, true, 2)]
		public void AnimatorStateFollowsPointerSelectionAndDisabled(bool selected, bool disabled, bool over, int pressed, bool invert, int state)
		{
			UIButton button = NewButton(("m_InvertMouseInput", invert));
			button.Selected = selected;
			button.Disabled = disabled;
			if (over)
			{
				button.OnPointerEnter(Ptr());
			}
			if (pressed >= 0)
			{
				// Casting the int gives Left for 0 and Right for 1.
				button.OnPointerDown(Ptr((Btn)pressed));
			}
			Host.RunFrame();

			Assert.Equal(state, mAnimator.GetInteger("state"));
		}

		[Fact]
		public void SetStyleReplacesTheInstanceParentsItAndTakesItsAnimator()
		{
			UIButton button = NewButton();
			UIButtonStyle first = new GameObject("First").AddComponent<UIButtonStyle>();
			UIButtonStyle second = new GameObject("Second").AddComponent<UIButtonStyle>();
			button.SetStyle(first);
			button.SetStyle(second);
			button.OnPointerEnter(Ptr());
			Host.RunFrame();

			// Unity's equality makes a destroyed object compare equal to null, so this checks that
			// the first style was destroyed.
			Assert.True(first == null);
			Assert.Same(button.transform, second.transform.parent);
			// State 1 on the new style's animator shows the pointer-over state reaches the current
			// style.
			Assert.Equal(1, second.GetComponent<Animator>().GetInteger("state"));
		}

		[Fact]
		public void EscapeKeyNotSpaceFiresEscapeKeydown()
		{
			Record(NewButton(), UIEvent.EventType.EscapeKeydown);

			// Space must record nothing before Escape is pressed.
			Host.PressKey(KeyCode.Space);
			Host.RunFrame();
			Assert.Empty(mSeen);
			Host.PressKey(KeyCode.Escape);
			Host.RunFrame();

			Assert.Equal(new[] { "B EscapeKeydown" }, mSeen);
		}
	}
}
