/*
 * Each frame, counts down to the end of the current week by the local clock and shows the days,
 * hours, minutes and seconds left in four text fields. Update first recomputes all four counters
 * with CalculateTime, then SetAllTextField formats them through ToTimeString, so the fields always
 * show values from the same frame.
 */
using System;
using Carbon.Core.Unity.Utility;
using TMPro;
using UnityEngine;

namespace Carbon.Core.Unity.Utility
{
    public sealed class QuestTimeExtensions : MonoBehaviour
    {
        [SerializeField]
        protected TextMeshProUGUI m_DayTextField;

        [SerializeField]
        protected TextMeshProUGUI m_HourField;

        [SerializeField]
        protected TextMeshProUGUI m_MinuteField;

        [SerializeField]
        protected TextMeshProUGUI m_SecondTextField;

        private int mDaysToNextWeek = 0;
        private int mRemainingSeconds = 0;
        private int mRemainingMinutes = 0;
        private int mRemainingHours = 0;
        private const string kZeroString = "0";

        private void Update()
        {
            CalculateTime();

            SetAllTextField();
        }

        private void CalculateTime()
        {

            // DayOfWeek runs from Sunday as 0 to Saturday as 6, so on a Wednesday (3) this gives 7
            // - 3 - 1 = 3 whole days. The minus one leaves out today, whose remainder is counted
            // by the other three fields.
            mDaysToNextWeek = 7 - (int)DateTime.Now.DayOfWeek - 1;
            // At 14:30:15 these three lines give 9, 29 and 44, which are shown as 09, 29 and 44.
            mRemainingHours = 24 - (DateTime.Now.TimeOfDay.Hours) - 1;
            mRemainingMinutes = 60 - (DateTime.Now.TimeOfDay.Minutes) - 1;
            mRemainingSeconds = 60 - (DateTime.Now.TimeOfDay.Seconds) - 1;

        }

        private void SetAllTextField()
        {
            m_DayTextField.text = ToTimeString(mDaysToNextWeek.ToString());
            m_HourField.text = ToTimeString(mRemainingHours.ToString());
            m_MinuteField.text = ToTimeString(mRemainingMinutes.ToString());
            m_SecondTextField.text = ToTimeString(mRemainingSeconds.ToString());
        }

        /// <summary>
        /// Puts one zero in front of strings of length zero or one, so "9" becomes "09". Longer
        /// strings pass through unchanged.
        /// </summary>
        private string ToTimeString(string normalString)
        {
            var timeString = normalString;

            if (timeString.Length <= 1)
                timeString = kZeroString + timeString;

            return timeString;
        }
    }
}
