/*
 * Tests the value wrappers, each built directly without components. Setting an equal value leaves
 * DataRevision unchanged. Further tests cover how ints, floats, ranges and enums turn into text,
 * and value equality. They also check the Connected flag of nullable values, the cleared asset
 * descriptor, and localized text that shows its ID when no entry exists and refreshes when the
 * localization service changes.
 */
using System.Collections.Generic;
using Carbon.Core;
using Carbon.Localization.Core;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class ValueDataTests : UITestHost
	{
		public enum Suit { Hearts, Spades }

		[Fact]
		public void IntTextAndRevisionFollowChangesOnly()
		{
			UIInt data = new UIInt { Value = 42 };
			int revision = data.DataRevision;
			// Writing the same 42 again does not bump DataRevision; only a different value does.
			data.Value = 42;
			Assert.Equal(revision, data.DataRevision);
			Assert.Equal("42", data.GetValueAsString());
			data.Value = 7;
			Assert.NotEqual(revision, data.DataRevision);
			Assert.Equal("7", data.GetValueAsString());
		}

		/// <summary>
		/// UIFloat drops the fraction, so 3.75 shows 3 and 0.25 shows 0. UIDetailedFloat agrees at
		/// 1 and above but keeps one decimal below 1, so 0.25 shows 0.2 and 1.5e-7 shows 0.0. A
		/// large value such as 2e9 shows every digit rather than exponent form.
		/// </summary>
		[Theory]
		[InlineData(3.75f, "3", "3")]
		[InlineData(0.25f, "0", "0.2")]
		[InlineData(12f, "12", "12")]
		[InlineData(2e9f, "2000000000", "2000000000")]
		[InlineData(1.5e-7f, "0", "0.0")]
		public void FloatsShowWholePartDetailedOneDecimalBelowOne(float value, string plain, string detailed)
		{
			Assert.Equal(plain, new UIFloat { Value = value }.GetValueAsString());
			Assert.Equal(detailed, new UIDetailedFloat { Value = value }.GetValueAsString());
		}

		/// <summary>
		/// Text is current/max, but with max 0 only the current value shows. AboveMax holds when
		/// current exceeds max, so 5 over a max of 0 counts.
		/// </summary>
		[Theory]
		[InlineData(3f, 10f, "3/10", false)]
		[InlineData(12f, 10f, "12/10", true)]
		[InlineData(5f, 0f, "5", true)]
		public void RangeShowsCurrentOverMax(float current, float max, string text, bool aboveMax)
		{
			UIRange range = new UIRange { Value = new Range(current, max) };
			Assert.Equal(text, range.GetValueAsString());
			Assert.Equal(current, range.Current.Value);
			Assert.Equal(max, range.Max.Value);
			Assert.Equal(aboveMax, range.AboveMax.Value);
		}

		[Fact]
		public void EnumStartsAtFirstMemberAndShowsName()
		{
			// A new enum wrapper holds the first member, Hearts, and shows member names as text.
			UIEnum<Suit> data = new UIEnum<Suit>();
			Assert.Equal(Suit.Hearts, data.Value);
			Assert.Equal("Hearts", data.GetValueAsString());
			data.Value = Suit.Spades;
			Assert.Equal("Spades", data.GetValueAsString());
			int revision = data.DataRevision;
			data.Value = Suit.Spades;
			Assert.Equal(revision, data.DataRevision);
		}

		[Fact]
		public void ValuesCompareByValue()
		{
			AssertEquality(new UIBool(), true, false);
			AssertEquality(new UIString(), "a", "b");
			// Colours that differ only in alpha are not equal.
			AssertEquality(new UIColor(), new Color(1, 0, 0, 1), new Color(1, 0, 0, 0.5f));
			AssertEquality(new UIVector3(), new Vector3(1, 2, 3), new Vector3(1, 2, 4));
		}

		private static void AssertEquality<T>(UIValue<T> data, T same, T other)
		{
			data.Value = same;
			Assert.True(data.Equals(same));
			Assert.False(data.Equals(other));
		}

		[Fact]
		public void NullableValuesAreConnectedWhileSet()
		{
			AssertConnected(new UITextureData(), new Texture2D(1, 1));
			AssertConnected(new UIVideoClip(), new VideoClip());
		}

		/// <summary>
		/// Connected starts false, turns true once a non-default value is set, and turns false
		/// again when the value is reset to default.
		/// </summary>
		private static void AssertConnected<T>(UINullableValue<T> data, T value)
		{
			Assert.False(data.Connected.Value);
			data.Value = value;
			Assert.True(data.Connected.Value);
			data.Value = default(T);
			Assert.False(data.Connected.Value);
		}

		[Fact]
		public void ClearedAssetDescriptorIsNoAsset()
		{
			UIStreamableAssetDescriptor data = new UIStreamableAssetDescriptor { Value = new StreamableAssetDescriptor("ui", "a.png") };
			// Clearing resets the value to kNoAsset rather than leaving the old descriptor.
			data.ClearValue();
			Assert.Equal(UIStreamableAssetDescriptor.kNoAsset, data.Value);
		}

		[Fact]
		public void TextShowsLocalisedStringOrIdAndRefreshes()
		{
			// Value returns the localized string for a known ID and the ID itself when no entry
			// exists.
			UIService.Instance.LocalizationService = new LocalizationService(new Dictionary<string, string> { { "hi", "Hello" } });
			UIText known = new UIText { Value = "hi" };
			UIText unknown = new UIText { Value = "bye" };
			Assert.Equal("Hello", known.Value);
			Assert.Equal("bye", unknown.Value);
			int revision = known.DataRevision;
			UIService.Instance.LocalizationService = new LocalizationService(new Dictionary<string, string> { { "hi", "Bonjour" } });
			// RefreshLocalizedValue looks the ID up again under the new service. A changed result
			// bumps DataRevision, while the unknown ID still shows itself.
			known.RefreshLocalizedValue();
			unknown.RefreshLocalizedValue();
			Assert.Equal("Bonjour", known.Value);
			Assert.NotEqual(revision, known.DataRevision);
			Assert.Equal("bye", unknown.Value);
		}
	}
}
