/*
 * Wraps a string as UI data. Equality uses string ==, an ordinal comparison, so a string differing
 * only in case counts as a change.
 */
using Carbon.Attributes;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Helper class for UI data wrapping
    /// </summary>
    [DataModelObject]
    public class UIString : UIValue<string>
    {
        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIString>.SampleNames; }
        }

        public override bool Equals(string value)
        {
            return Value == value;
        }
    }
}
