/*
 * Checks UIButton's clicks, toggle and radio selection, child text and texture, and selection
 * handlers. NewButton applies the given serialized fields, adds a text child and a RawImage child
 * carrying a UITexture, wakes the button and records its events. The entries in mSeen read as the
 * button's name followed by the event type.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Btn = UnityEngine.EventSystems.PointerEventData.InputButton;
using EventType = Carbon.UI.Unity.UIEvent.EventType;

namespace Carbon.UI.Unity.Tests
{
	public class UIButtonTests : WidgetTestHost
	{
		private UIButton NewButton(string name, params (string, object)[] fields)
		{
			UIButton button = Make<UIButton>(name, null, fields);
			Create<TextMeshProUGUI>("Text", button);
			Create<UnityEngine.UI.RawImage>("Texture", button).gameObject.AddComponent<UITexture>();
			Wake(button);
			Record(button, EventType.LeftClick, EventType.RightClick, EventType.Select, EventType.Deselect, EventType.TextChange);
			return button;
		}

		[Theory]
		[InlineData("m_Group", 0, Btn.Left, "B LeftClick")]
		[InlineData("m_Group", 0, Btn.Right, null)]
		[InlineData("m_RespondLeftClickOnly", false, Btn.Right, "B RightClick")]
		[InlineData("m_InvertMouseInput", true, Btn.Right, "B RightClick")]
		[InlineData("m_InvertMouseInput", true, Btn.Left, null)]
		[InlineData("m_Disabled", true, Btn.Left, null)]
		[InlineData("m_Clickable", false, Btn.Left, null)]
		public void ClickFiresPerButtonAndInputSettings(string field, object value, Btn pressed, string expected)
		{
			UIButton button = NewButton("B", (field, value));

			Click(button, pressed);

			// With m_Group 0, a left press fires LeftClick and a right press fires nothing.
			// Clearing the left-only flag lets a right press fire RightClick. Inverted input fires
			// RightClick for a right press and nothing for a left. A disabled or unclickable
			// button fires nothing.
			Assert.Equal(expected == null ? new string[0] : new[] { expected }, mSeen);
		}

		[Fact]
		public void SecondClickWithinHalfASecondIsADoubleClickOnlyWithAHandler()
		{
			UIButton button = NewButton("B");
			Click(button);
			Click(button);
			Host.RunFrame(0.6f);
			// Until a DoubleLeftClick handler is recorded, a quick second click is just another
			// LeftClick; the 0.6 second frames keep the groups of clicks apart.
			Record(button, EventType.DoubleLeftClick);
			Click(button);
			Click(button);
			Click(button);
			Host.RunFrame(0.6f);
			Click(button);

			// Of the three quick clicks, the second reports DoubleLeftClick in place of LeftClick,
			// and the third starts over as a single click.
			Assert.Equal(new[] { "B LeftClick", "B LeftClick", "B LeftClick", "B DoubleLeftClick", "B LeftClick", "B LeftClick" }, mSeen);
		}

		[Fact]
		public void ToggleFlipsSelectedPerClick()
		{
			UIButton button = NewButton("B", ("m_Behavior", "Toggle"));
			Click(button);
			Assert.True(button.Selected);
			Click(button);

			Assert.False(button.Selected);
			// Select or Deselect fires before the LeftClick of the same click.
			Assert.Equal(new[] { "B Select", "B LeftClick", "B Deselect", "B LeftClick" }, mSeen);
		}

		[Fact]
		public void ToggleReleasedOutsideNeitherClicksNorFlips()
		{
			UIButton button = NewButton("B", ("m_Behavior", "Toggle"));
			button.OnPointerEnter(Ptr());
			button.OnPointerDown(Ptr());
			button.OnPointerExit(Ptr());
			// Leaving the button before release cancels the click.
			button.OnPointerUp(Ptr());

			Assert.False(button.Selected);
			Assert.Empty(mSeen);
		}

		[Fact]
		public void RadioSelectsTheClickedButtonOnlyInItsGroup()
		{
			UIButton a = NewButton("A", ("m_Behavior", "Radio"), ("m_Group", 9));
			UIButton b = NewButton("B", ("m_Behavior", "Radio"), ("m_Group", 9));
			UIButton other = NewButton("C", ("m_Behavior", "Radio"), ("m_Group", 8));
			Click(other);
			Click(a);
			Click(b);

			// Selecting B deselects A in group 9, while C in group 8 keeps its selection.
			Assert.Equal(new[] { false, true, true }, new[] { a.Selected, b.Selected, other.Selected });
			Assert.Contains("A Deselect", mSeen);
		}

		[Fact]
		public void TextAndTextureGoToTheChildren()
		{
			UIButton button = NewButton("B");
			Texture2D texture = new Texture2D(1, 1);
			button.Text = "Go";
			// Setting the same text again fires no second TextChange.
			button.Text = "Go";
			button.Texture = texture;

			Assert.Equal("Go", button.GetComponentInChildren<TextMeshProUGUI>().text);
			Assert.Same(texture, button.GetComponentInChildren<UITexture>().Texture);
			Assert.Equal(new[] { "B TextChange" }, mSeen);
		}

		[Fact]
		public void HandlersSelectDisableEnableAndPassSelection()
		{
			UIButton button = NewButton("B", ("m_Behavior", "Toggle"));
			// A select event built for the button serves as the argument each handler takes.
			UIEvent any = UISelectEvent.Get(button);

			button.DisableButton(any);
			Click(button);
			// While the button is disabled, neither the click nor PassSelectionBehaviour selects
			// the toggle.
			button.PassSelectionBehaviour(any);
			Assert.False(button.Selected);
			button.EnableButton(any);
			button.PassSelectionBehaviour(any);
			Assert.True(button.Selected);
			// Passed again, the selection flips off, and then SelectedButton selects it; none of
			// these handlers fires LeftClick.
			button.PassSelectionBehaviour(any);
			button.SelectedButton(any);

			Assert.True(button.Selected);
			Assert.Equal(new[] { "B Select", "B Deselect", "B Select" }, mSeen);
		}
	}
}
