/*
 * Pairs a current and a maximum float for progress-style values and exposes both to bindings. On
 * each connect, UIRange copies the two parts into child UIFloat data, sets AboveMax, and drops its
 * cached text. GetValueAsString then prints either "current/max" or just the current value.
 */
using Carbon.Core;
using System;

using Carbon.Attributes;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Pair value of current and maximum values
    /// </summary>
    public struct Range : IEquatable<Range>
    {
        public readonly float Current;
        public readonly float Max;

        public Range(int current, int max)
        {
            Current = current;
            Max = max;
        }

        public Range(float current, float max)
        {
            Current = current;
            Max = max;
        }

        public bool Equals(Range other)
        {
            // Uses exact float comparison on both parts, so ranges differing by any amount count
            // as a change.
            return Current == other.Current && Max == other.Max;
        }
    }


    /// <summary>
    /// Pair value of current and maximum
    /// </summary>
    public class UIRange : UIValue<Range>
    {
        [DataBindable]
        public UIFloat Current;
        [DataBindable]
        public UIFloat Max;
        [DataBindable]
        public UIBool AboveMax;

        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIRange>.SampleNames; }
        }

        public override bool Equals(Range value)
        {
            return Value.Current == value.Current && Value.Max == value.Max;
        }

        protected override void OnConnect()
        {
            base.OnConnect();

            Current.Value = Value.Current;
            Max.Value = Value.Max;
            mValueAsString = string.Empty;
            // For example, Range(12, 10) sets AboveMax to true, while Range(10, 10) leaves it
            // false.
            AboveMax.Value = Value.Current > Value.Max;
        }

        private string mValueAsString;

        public override string GetValueAsString()
        {
            if (string.IsNullOrEmpty(mValueAsString))
            {
                using (TempStringBuilder tempValue = StringBuilderPool.Reserve())
                {
                    // A max of 0 or int.MaxValue is treated as having no max, so only the current
                    // value is printed. For example, Range(5, 0) gives "5" and Range(5, 10) gives
                    // "5/10".
                    if (Value.Max == 0f || Value.Max == int.MaxValue)
                    {
                        tempValue.Value.Append(Value.Current);
                    }
                    else
                    {
                        tempValue.Value.Append(Value.Current);
                        tempValue.Value.Append('/');
                        tempValue.Value.Append(Value.Max);
                    }

                    mValueAsString = tempValue.Value.ToString();
                }
            }

            return mValueAsString;
        }
    }
}
