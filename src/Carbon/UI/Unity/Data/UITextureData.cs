/*
 * Wraps a Unity Texture as nullable UI data with null as the default. HasValue and Connected
 * become true only while a texture is assigned, and equality uses Unity's object == comparison.
 */
using Carbon.Attributes;
using UnityEngine;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Helper class for UI data wrapping
    /// </summary>
    [DataModelObject]
    public class UITextureData: UINullableValue<Texture>
    {
        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UITextureData>.SampleNames; }
        }

        protected override Texture DefaultValue
        {
            get { return null; }
        }

        public override bool Equals(Texture value)
        {
            return Value == value;
        }
    }
}
