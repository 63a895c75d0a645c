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

        private int theDayToNextWeek = 0;
        private int remainSeconds = 0;
        private int remainMinutes = 0;
        private int remainHours = 0;
        private const string kZeroString = "0";

        private void Update()
        {
            CalculateTime();

            SetAllTextField();
        }

        private void CalculateTime()
        {

            theDayToNextWeek = 7 - (int)DateTime.Now.DayOfWeek - 1;
            remainHours = 24 - (DateTime.Now.TimeOfDay.Hours) - 1;
            remainMinutes = 60 - (DateTime.Now.TimeOfDay.Minutes) - 1;
            remainSeconds = 60 - (DateTime.Now.TimeOfDay.Seconds) - 1;

        }

        private void SetAllTextField()
        {
            m_DayTextField.text = ToTimeString(theDayToNextWeek.ToString());
            m_HourField.text = ToTimeString(remainHours.ToString());
            m_MinuteField.text = ToTimeString(remainMinutes.ToString());
            m_SecondTextField.text = ToTimeString(remainSeconds.ToString());
        }

        private string ToTimeString(string normalString)
        {
            var timeFormting = normalString;

            if (timeFormting.Length <= 1)
                timeFormting = kZeroString + timeFormting;

            return timeFormting;
        }
    }
}
