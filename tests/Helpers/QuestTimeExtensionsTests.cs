/*
 * Checks that QuestTimeExtensions, once its four text fields are set, writes the time left until
 * the week rolls over as four two-digit numbers on each frame.
 */
using System;
using Carbon.Core.Unity.Utility;
using TMPro;
using UnityEngine;
using Xunit;

namespace Carbon.UI.Unity.Tests
{
	public class QuestTimeExtensionsTests : UITestHost
	{
		private static string Expected(DateTime now)
		{
			// Counts from Sunday as day 0: a Friday at 22:10:30 gives 01 01 49 29.
			return string.Format("{0:D2} {1:D2} {2:D2} {3:D2}", 6 - (int)now.DayOfWeek, 23 - now.Hour, 59 - now.Minute, 59 - now.Second);
		}

		[Fact]
		public void EachFrameShowsTwoDigitTimeLeftToNextWeek()
		{
			QuestTimeExtensions timer = Create<QuestTimeExtensions>("Timer", null, false);
			TextMeshProUGUI[] fields = new TextMeshProUGUI[4];
			string[] names = { "m_DayTextField", "m_HourField", "m_MinuteField", "m_SecondTextField" };
			for (int i = 0; i < 4; i++)
			{
				fields[i] = Create<TextMeshProUGUI>(names[i], timer);
				Host.SetField(timer, names[i], fields[i]);
			}
			timer.gameObject.SetActive(true);

			for (int frame = 0; frame < 2; frame++)
			{
				// Clearing the seconds field makes each frame show that it writes the text again.
				fields[3].text = "";
				DateTime before = DateTime.Now;
				Host.RunFrame();
				DateTime after = DateTime.Now;

				string shown = string.Join(" ", Array.ConvertAll(fields, f => f.text));
				// The clock may tick during the frame, so the time before and the time after are
				// both accepted.
				Assert.Contains(shown, new[] { Expected(before), Expected(after) });
			}
		}
	}
}
