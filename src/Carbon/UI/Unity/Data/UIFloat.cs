/*
 * Wraps a float as UI data and renders it as text with the fractional part dropped.
 * GetValueAsString builds the text in a pooled StringBuilder, expands exponent notation into fixed
 * digits, then cuts at the first separator. The result is cached until the next connect.
 */
using Carbon.Core;

using Carbon.Attributes;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Helper class for UI data wrapping
    /// </summary>
    public class UIFloat : UIValue<float>
    {
        /// <summary>
        /// An empty string means the text is not built yet. OnConnect resets it, so a newly
        /// assigned value is formatted again on the next read.
        /// </summary>
        protected string mValueAsString;

        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIFloat>.SampleNames; }
        }

        public override bool Equals(float value)
        {
            return Value == value;
        }

        protected override void OnConnect()
        {
            base.OnConnect();
            mValueAsString = string.Empty;
        }

        public override string GetValueAsString()
        {
            if (string.IsNullOrEmpty(mValueAsString))
            {
                using (TempStringBuilder tempValue = StringBuilderPool.Reserve())
                {
                    tempValue.Value.Append(Value);
                    // Small or large values print in exponent form, e.g. 1E-05. F9 rewrites that
                    // as 0.000010000 so the separator search below finds a decimal point.
                    if (tempValue.Value.ToString().IndexOf('E') >= 0)
                    {
                        tempValue.Value.Clear().Append(Value.ToString("F9")); // All digits, not the exponent form
                    }

                    for (var idx = 0; idx < tempValue.Value.Length; idx++)
                    {
                        if (tempValue.Value[idx] == '.' ||
                            tempValue.Value[idx] == ',' ||
                            tempValue.Value[idx] == '/')
                        {
                            // Cuts at the separator, so digits are truncated, not rounded. For
                            // example, 3.75 becomes "3", -0.5 becomes "-0", and 0.000010000
                            // becomes "0".
                            tempValue.Value.Length = idx;
                            break;
                        }
                    }

                    mValueAsString = tempValue.Value.ToString();
                }
            }

            return mValueAsString;
        }
    }
}
