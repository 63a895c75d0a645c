/*
 * Wraps a Unity Color as UI data. Equals relies on Color's == operator, so the base setter skips
 * any assignment that compares equal to the current colour.
 */
using UnityEngine;
using Carbon.Attributes;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Helper class for UI data wrapping
    /// </summary>
    public class UIColor : UIValue<Color>
    {
        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIColor>.SampleNames; }
        }

        public override bool Equals(Color value)
        {
            return Value == value;
        }
    }
}
