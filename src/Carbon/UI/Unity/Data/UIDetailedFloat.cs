using Carbon.Core;
using System;

using Carbon.Attributes;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Humble float value that remembers to auto-detect and handle required precision
    /// to prevent ultra long, impossible to handle floating point values from being returned.
    /// </summary>
    public class UIDetailedFloat : UIFloat
    {
        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIDetailedFloat>.SampleNames; }
        }

        /// <summary>
        /// Override get value as string to handle ultra long floating point numbers
        /// and strip them to required precision
        /// </summary>
        public override string GetValueAsString()
        {
            // An empty string means the text has not been built yet. OnConnect in UIFloat resets
            // it when the value changes.
            if (string.IsNullOrEmpty(mValueAsString))
            {
                using (TempStringBuilder tempValue = StringBuilderPool.Reserve())
                {
                    tempValue.Value.Append(Value);
                    // Exponent output such as 1E-06 is rewritten in fixed form as "0.000001000"
                    // before trimming.
                    if (tempValue.Value.ToString().IndexOf('E') >= 0)
                    {
                        tempValue.Value.Clear().Append(Value.ToString("F9")); // All digits, not the exponent form
                    }

                    for (var idx = 0; idx < tempValue.Value.Length; idx++)
                    {
                        // '.', ',' and '/' all count as the separator. The digits after it are
                        // truncated, not rounded.
                        if (tempValue.Value[idx] == '.' ||
                            tempValue.Value[idx] == ',' ||
                            tempValue.Value[idx] == '/')
                        {
                            // Below magnitude 1, the separator and one digit are kept. 0.4567
                            // gives "0.4", and 1E-06 gives "0.0". 12.75 gives "12".
                            if (System.Math.Abs(Value) < 1 && tempValue.Value.Length >= idx + 2)
                            {
                                tempValue.Value.Length = idx + 2; // Leave two digits after .

                                break;
                            }

                            tempValue.Value.Length = idx; // Leave nothing after .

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
