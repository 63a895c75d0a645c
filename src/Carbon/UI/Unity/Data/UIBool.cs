/*
 * Wraps a bool as UI data. Equals compares the candidate directly with the current Value, and the
 * base setter uses that to skip redundant assignments.
 */
using Carbon.Attributes;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Helper class for UI data wrapping
    /// </summary>
    public class UIBool : UIValue<bool>
    {
        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIBool>.SampleNames; }
        }

        public override bool Equals(bool value)
        {
            return Value == value;
        }
    }
}
