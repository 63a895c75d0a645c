/*
 * Tests the wrapper that mirrors a value and range onto a child Unity Slider and reports user
 * moves as ChangeFloatValue events. NewSlider builds the pair, seeds m_Value and records every
 * fired value into mChanges. It then activates the slider and runs a frame so initialisation has
 * happened before a test moves it.
 */
using System.Collections.Generic;
using Carbon.UI.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UISliderTests : UITestHost
	{
		private Slider mSlider;
		private readonly List<float> mChanges = new List<float>();

		private UISlider NewSlider(float value = 0f)
		{
			UISlider slider = Create<UISlider>("UISlider", null, false);
			mSlider = Create<Slider>("Slider", slider);
			Host.SetField(slider, "m_Value", value);
			slider.RegisterEvent(UIEvent.EventType.ChangeFloatValue, e => mChanges.Add(((UIChangeFloatValueEvent)e).Value));
			slider.gameObject.SetActive(true);
			Host.RunFrame();
			return slider;
		}

		[Fact]
		public void ValueAndRangeSetTheSliderWithoutFiring()
		{
			UISlider slider = NewSlider();

			slider.Value = 0.5f;
			Assert.Equal(0.5f, mSlider.value);
			slider.SliderRange = new Range(2f, 10f);

			// Setting a range of 2 to 10 clamps the slider's 0.5 up to 2. Neither this nor the
			// Value setter fires an event.
			Assert.Equal((2f, 10f, 2f), (mSlider.minValue, mSlider.maxValue, mSlider.value));
			Assert.Empty(mChanges);
		}

		/// <summary>
		/// Cases: moving from 0 to 0.7 fires once with 0.7. Moving to the value already held fires
		/// nothing. With UIDataBinder.Instance cleared, no event fires because the slider has not
		/// initialised.
		/// </summary>
		[Theory]
		[InlineData(true, 0f, 0.7f, new[] { 0.7f })]
		[InlineData(true, 0.5f, 0.5f, new float[0])]
		[InlineData(false, 0f, 0.7f, new float[0])]
		public void UserMovingTheSliderFiresChangeFloatValueOnceInitialised(bool binder, float value, float moved, float[] fired)
		{
			if (!binder)
			{
				UIDataBinder.Instance = null;
			}
			NewSlider(value);

			mSlider.value = moved;

			Assert.Equal(fired, mChanges);
		}
	}
}
