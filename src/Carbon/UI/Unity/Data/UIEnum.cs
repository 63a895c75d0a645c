using Carbon.Core;
using System;
using Carbon.Attributes;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Helper class for UI data wrapping
    /// </summary>
    [DataModelObject]
    public class UIEnum : UIValue<Enum>
    {
        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIEnum>.SampleNames; }
        }

        /// <summary>
        /// object.Equals handles null, and treats equal numbers from different enum types as
        /// different.
        /// </summary>
        public override bool Equals(Enum value)
        {
            return object.Equals(Value, value);
        }

        private string mEnumValueAsString;

        protected override void OnConnect()
        {
            base.OnConnect();
            // Clears the cache so the next GetValueAsString reflects the new value.
            mEnumValueAsString = string.Empty;
        }

        /// <summary>
        /// Optimized cached ToString becasue ToString in C# is very slow
        /// </summary>
        public override string GetValueAsString()
        {
            if (string.IsNullOrEmpty(mEnumValueAsString))
            {
                mEnumValueAsString = Value.ToString();
            }

            return mEnumValueAsString;
        }
    }
}
