/*
 * Tests the text input component, which routes text, focus and events through a TMP_InputField
 * held by its style instance. NewInput wires a style and field into the component's fields,
 * applies any extra field overrides, activates the component and runs one frame, leaving mField as
 * the field to drive. The tests check that text follows a style swap, and that focusing, typing
 * and submitting raise events and set Selected. They also cover how Disabled and
 * m_FocusWhileAvailable control focus, and reading, consuming and clearing the input.
 */
using System.Collections.Generic;
using Carbon.UI.Unity;
using TMPro;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UITextInputTests : UITestHost
	{
		private TMP_InputField mField;

		private UITextInput NewInput(params (string field, object value)[] fields)
		{
			UITextInput input = Create<UITextInput>("Input", null, false);
			UITextInputStyle style = Create<UITextInputStyle>("Style", input);
			mField = Create<TMP_InputField>("Field", style);
			Host.SetField(input, "m_StyleInstance", style);
			Host.SetField(input, "m_TextInput", mField);
			// Overrides are written before activation so they are in place when the component
			// starts.
			SetFields(input, fields);
			input.gameObject.SetActive(true);
			Host.RunFrame();
			return input;
		}

		[Fact]
		public void TextGoesToTheStylesField()
		{
			UITextInput input = NewInput(("m_Text", "hi"));
			UITextInputStyle style = Create<UITextInputStyle>("Style2");
			TMP_InputField field = Create<TMP_InputField>("Field2", style);

			// After SetStyle, the text already set moves to the new style's field, and later Text
			// writes land there too.
			input.SetStyle(style);
			Assert.Equal("hi", field.text);
			input.Text = "yo";

			Assert.Equal("yo", field.text);
		}

		[Fact]
		public void UserFocusingTypingAndSubmittingFireEventsAndSetSelected()
		{
			UITextInput input = NewInput();
			List<string> seen = new List<string>();
			input.RegisterEvent(UIEvent.EventType.TextChange, e => seen.Add("TextChange " + ((UITextChangeEvent)e).TextInput));
			input.RegisterEvent(UIEvent.EventType.Submit, e => seen.Add("Submit"));

			mField.ActivateInputField();
			Assert.True(input.Selected);
			mField.TypeText("ab");
			mField.SubmitText();
			mField.DeactivateInputField();

			Assert.False(input.Selected);
			// TextChange carries the typed text and comes before Submit.
			Assert.Equal(new[] { "TextChange ab", "Submit" }, seen);
		}

		[Fact]
		public void DisabledDeactivatesFieldAndEnablingActivatesIt()
		{
			UITextInput input = NewInput();
			mField.ActivateInputField();

			input.Disabled = true;
			Assert.False(mField.isFocused);
			// Re-enabling restores the focus the field had before it was disabled.
			input.Disabled = false;

			Assert.True(mField.isFocused);
		}

		/// <summary>
		/// Only with focus-while-available on and the input not disabled does the frame after
		/// deactivation refocus the field.
		/// </summary>
		[Theory]
		[InlineData(true, false, true)]
		[InlineData(true, true, false)]
		[InlineData(false, false, false)]
		public void FocusWhileAvailableKeepsFieldActiveWhileEnabled(bool focus, bool disabled, bool focused)
		{
			NewInput(("m_FocusWhileAvailable", focus), ("m_Disabled", disabled));
			mField.DeactivateInputField();

			Host.RunFrame();

			Assert.Equal(focused, mField.isFocused);
		}

		[Fact]
		public void GetConsumeAndClearInputReadAndEmptyTheField()
		{
			UITextInput input = NewInput();
			mField.text = "abc";

			Assert.Equal("abc", input.GetInput());
			// ConsumeInput returns the text and empties the field, while ClearInput empties it
			// without returning anything.
			Assert.Equal("abc", input.ConsumeInput());
			Assert.Equal("", mField.text);
			mField.text = "d";
			input.ClearInput(null);
			Assert.Equal("", input.GetInput());
		}
	}
}
