/*
 * Wraps a Vector3 as UI data. Equals compares the three components exactly, unlike Vector3's ==
 * operator, which allows a small tolerance.
 */
using UnityEngine;
using Carbon.Attributes;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Helper class for UI data wrapping
    /// </summary>
    public class UIVector3 : UIValue<Vector3>
    {
        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIVector3>.SampleNames; }
        }

        public override bool Equals(Vector3 value)
        {
            return Value.x == value.x && Value.y == value.y && Value.z == value.z;
        }
    }
}
