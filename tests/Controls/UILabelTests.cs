/*
 * Checks UILabel against the TextMeshProUGUI child it drives: text through the format string,
 * change notices, colour, animated colour reapplied each frame, and the preferred size used for
 * layout. NewLabel sets the private fields while the label is inactive, then activates it and runs
 * one frame.
 */
using System.Collections.Generic;
using Carbon.UI.Unity;
using TMPro;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UILabelTests : UITestHost
	{
		private TextMeshProUGUI mText;

		private UILabel NewLabel(params (string field, object value)[] fields)
		{
			UILabel label = Create<UILabel>("Label", null, false);
			mText = Create<TextMeshProUGUI>("Text", label);
			SetFields(label, fields);
			label.gameObject.SetActive(true);
			Host.RunFrame();
			return label;
		}

		[Theory]
		[InlineData(null, "5")]
		[InlineData("{0} pts", "5 pts")]
		public void TextShowsThroughFormatAndNotifiesOnlyOnChange(string format, string shown)
		{
			UILabel label = NewLabel(("m_FormatString", format));
			List<string> seen = new List<string>();
			label.RegisterEvent(UIEvent.EventType.Change, e => seen.Add("Change"));
			label.RegisterEvent(UIEvent.EventType.TextChange, e => seen.Add("TextChange " + ((UITextChangeEvent)e).TextInput));
			label.OnTextchanged = () => seen.Add("OnTextchanged");

			// The same text set twice raises Change, TextChange and OnTextchanged just once, in
			// that order.
			label.Text = "5";
			label.Text = "5";

			Assert.Equal(shown, mText.text);
			Assert.Equal(new[] { "Change", "TextChange 5", "OnTextchanged" }, seen);
		}

		[Fact]
		public void ColorColoursText()
		{
			UILabel label = NewLabel();

			label.Color = Color.red;

			Assert.Equal(Color.red, mText.color);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AnimatedColorIsReappliedEachFrameOnlyWhenAllowed(bool allow)
		{
			UILabel label = NewLabel(("m_AllowAnimateColor", allow));

			// Writes m_Color straight to the field, not through Color. The next frame passes it to
			// the text only when m_AllowAnimateColor is set; otherwise the text stays white.
			Host.SetField(label, "m_Color", Color.red);
			Host.RunFrame();

			Assert.Equal(allow ? Color.red : Color.white, mText.color);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void PreferredSizeIsTextSizeOrSizeDelta(bool useTextSize)
		{
			// With m_UseTextSizeForLayout, the preferred size is the text's own preferred values;
			// without it, it is the sizeDelta of 300 by 40.
			UILabel label = NewLabel(("m_UseTextSizeForLayout", useTextSize));
			label.RectTransform.sizeDelta = new Vector2(300f, 40f);
			label.Text = "abcd";

			Vector2 expected = useTextSize ? mText.GetPreferredValues() : new Vector2(300f, 40f);
			Assert.Equal(expected, new Vector2(label.preferredWidth, label.preferredHeight));
		}
	}
}
