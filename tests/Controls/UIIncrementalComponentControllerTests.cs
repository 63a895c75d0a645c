/*
 * Drives UIIncrementalComponentController, which runs a value from its starting to its ending
 * value and shows it on a label and a progress bar. Its private settings are set by reflection.
 * NewController wires a formatted label and an Image-based bar as the components to increment, a
 * linear curve that reaches 1 at 0.5, and a Trigger listener. It then runs one 0.25 s frame so the
 * starting value is shown. The tests call TriggerIncrementing or FinishIncrementing and step 0.25
 * s frames.
 */
using System.Collections.Generic;
using Carbon.UI.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class UIIncrementalComponentControllerTests : UITestHost
	{
		private const float kDelta = 0.25f;
		private TextMeshProUGUI mText;
		private Image mBar;
		private readonly List<string> mTriggers = new List<string>();

		private UIIncrementalComponentController NewController(float start = 0f, float end = 8f, float max = 8f, bool percentBased = true, float increase = 1f, float decrease = 1f, string format = null)
		{
			UILabel label = Create<UILabel>("Label", null, false);
			mText = Create<TextMeshProUGUI>("Text", label);
			Host.SetField(label, "m_FormatString", format);
			label.gameObject.SetActive(true);
			mBar = Create<UIProgressBar>("Bar").GetComponent<Image>();

			UIIncrementalComponentController controller = Create<UIIncrementalComponentController>("Counter", null, false);
			Host.SetField(controller, "m_StartingValue", start);
			Host.SetField(controller, "m_EndingValue", end);
			Host.SetField(controller, "m_MaxValue", max);
			Host.SetField(controller, "m_TicksPercentBased", percentBased);
			Host.SetField(controller, "m_IncreasingPerSecValue", increase);
			Host.SetField(controller, "m_DecreasingPerSecValue", decrease);
			Host.SetField(controller, "m_ComponentsToIncrement", new[] { label.gameObject, mBar.gameObject });
			Host.SetField(controller, "m_ProgressVisualizationCurve", AnimationCurve.Linear(0f, 0f, 0.5f, 1f));
			controller.RegisterEvent(UIEvent.EventType.Trigger, e => mTriggers.Add("Trigger"));
			controller.gameObject.SetActive(true);
			Host.RunFrame(kDelta);
			return controller;
		}

		[Theory]
		[InlineData(10f, 40f, "{0} pts", "10 pts", 0.25f)]
		[InlineData(10f, 0f, "{0} pts", "10 pts", 1f)]
		[InlineData(2.4f, 0f, "{0:0}", "2", 1f)]
		public void InitialisationShowsTheStartingValue(float start, float max, string format, string shown, float fill)
		{
			// The bar's fill is start over max: 10 / 40 = 0.25. A max of 0 gives a full bar, and
			// "{0:0}" shows 2.4 as "2".
			NewController(start, 20f, max, format: format);

			Assert.Equal((shown, fill), (mText.text, mBar.fillAmount));
		}

		[Theory]
		[InlineData(true, 0f, 8f, 1f, 4f, "4")]
		[InlineData(true, 8f, 0f, 4f, 0.5f, "6")]
		[InlineData(false, 0f, 8f, 4f, 1f, "2")]
		[InlineData(false, 8f, 0f, 1f, 8f, "4")]
		public void TriggerIncrementingTicksThroughTheCurveAtTheRate(bool percentBased, float start, float end, float increase, float decrease, string shown)
		{
			// Each case checks the label straight after TriggerIncrementing, with no further frame
			// run. Both rising and falling runs are covered, with percent-based and unit-based
			// rates.
			UIIncrementalComponentController controller = NewController(start, end, 8f, percentBased, increase, decrease);

			controller.TriggerIncrementing(null);

			Assert.Equal(shown, mText.text);
		}

		[Theory]
		[InlineData(false, 4)]
		[InlineData(true, 1)]
		public void TickingEndsAtTheEndingValueAndFiresTrigger(bool finish, int frames)
		{
			// Ends at 10 of a max of 20, so the final fill is 10 / 20 = 0.5.
			UIIncrementalComponentController controller = NewController(end: 10f, max: 20f);

			controller.TriggerIncrementing(null);
			if (finish)
			{
				controller.FinishIncrementing(null);
			}
			// The end value and the single Trigger event arrive only on the last expected frame.
			// That is the fourth 0.25 s frame when the run is left alone, and the first frame
			// after FinishIncrementing.
			Host.RunFrames(frames - 1, kDelta);
			Assert.Empty(mTriggers);
			Host.RunFrame(kDelta);

			Assert.Equal(("10", 0.5f), (mText.text, mBar.fillAmount));
			Assert.Single(mTriggers);
		}

		[Fact]
		public void DisablingStopsTheTicking()
		{
			UIIncrementalComponentController controller = NewController(increase: 0.5f);
			controller.TriggerIncrementing(null);

			// While the controller is inactive the label stays at "2" and nothing fires, even over
			// 8 frames. After it is reactivated and triggered again, 8 frames are enough for one
			// Trigger.
			controller.gameObject.SetActive(false);
			Host.RunFrames(8, kDelta);
			Assert.Equal("2", mText.text);
			Assert.Empty(mTriggers);
			controller.gameObject.SetActive(true);
			controller.TriggerIncrementing(null);
			Host.RunFrames(8, kDelta);

			Assert.Single(mTriggers);
		}

		[Theory]
		[InlineData("StartingValue", 4f, "6")]
		[InlineData("EndingValue", 16f, "8")]
		[InlineData("MaxValue", 16f, "4")]
		public void ChangingStartEndOrMaxResetsThePercent(string property, float value, string shown)
		{
			UIIncrementalComponentController controller = NewController();
			controller.TriggerIncrementing(null);

			// Each shown value is halfway between the new start and end: 4..8 gives 6 and 0..16
			// gives 8. A new max leaves the run at 0..8, which shows 4.
			typeof(UIIncrementalComponentController).GetProperty(property).SetValue(controller, value);
			Host.RunFrame(kDelta);

			Assert.Equal(shown, mText.text);
		}
	}
}
