/*
 * Wraps an int as UI data and caches its text form. The text is built once through a pooled
 * StringBuilder and reset on every connect.
 */
using Carbon.Core;

using Carbon.Attributes;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Helper class for UI data wrapping
    /// </summary>
    public class UIInt : UIValue<int>
    {
        private string mValueAsString;

        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIInt>.SampleNames; }
        }

        public override bool Equals(int value)
        {
            return Value == value;
        }

        protected override void OnConnect()
        {
            base.OnConnect();
            // The base setter calls OnConnect whenever a new value connects. Clearing the string
            // here forces the next GetValueAsString to format the new number.
            mValueAsString = string.Empty;
        }

        public override string GetValueAsString()
        {
            if (string.IsNullOrEmpty(mValueAsString))
            {
                using (TempStringBuilder tempValue = StringBuilderPool.Reserve())
                {
                    tempValue.Value.Append(Value);
                    mValueAsString = tempValue.Value.ToString();
                }
            }

            return mValueAsString;
        }
    }
}
