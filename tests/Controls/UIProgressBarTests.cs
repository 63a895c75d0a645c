/*
 * Tests that the progress bar drives its Image. The value becomes the image's fill amount and the
 * colour becomes the image colour. An end-of-progress anchor is moved to where the fill ends, for
 * each fill method and origin.
 */
using Carbon.UI.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIProgressBarTests : UITestHost
	{
		[Fact]
		public void ValueAndColorFillAndColourTheImage()
		{
			UIProgressBar bar = Create<UIProgressBar>("Bar", null, false);
			// The value is written straight into the field before activation, so the first
			// assertion checks the value applied when the bar comes alive, not one set through the
			// Value setter.
			Host.SetField(bar, "m_Value", 0.3f);
			bar.gameObject.SetActive(true);
			Image image = bar.GetComponent<Image>();
			Assert.Equal(0.3f, image.fillAmount);

			bar.Value = 0.6f;
			bar.Color = Color.red;

			Assert.Equal((0.6f, Color.red), (image.fillAmount, image.color));
		}

		/// <summary>
		/// Worked numbers for a 200 by 100 image at 0.75. Horizontally the fill ends 150 from the
		/// origin edge, which is 50 right of centre for origin 0 and 50 left for origin 1.
		/// Vertically it ends 75 from the origin edge, which is 25 from centre.
		/// </summary>
		[Theory]
		[InlineData(Image.FillMethod.Horizontal, 0, 50f, 0f)]
		[InlineData(Image.FillMethod.Horizontal, 1, -50f, 0f)]
		[InlineData(Image.FillMethod.Vertical, 0, 0f, 25f)]
		[InlineData(Image.FillMethod.Vertical, 1, 0f, -25f)]
		public void EndOfProgressAnchorSitsAtTheFillsEnd(Image.FillMethod method, int origin, float x, float y)
		{
			UIProgressBar bar = Create<UIProgressBar>("Bar", null, false);
			RectTransform anchor = (RectTransform)new GameObject("End", typeof(RectTransform)).transform;
			Image image = bar.GetComponent<Image>();
			image.fillMethod = method;
			image.fillOrigin = origin;
			image.rectTransform.sizeDelta = new Vector2(200f, 100f);
			Host.SetField(bar, "m_EndOfProgressAnchor", anchor);
			bar.gameObject.SetActive(true);

			bar.Value = 0.75f;

			Assert.Equal(new Vector2(x, y), anchor.anchoredPosition);
		}
	}
}
