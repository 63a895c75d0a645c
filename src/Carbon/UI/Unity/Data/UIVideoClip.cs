/*
 * Wraps a Unity VideoClip as nullable UI data with null as the default, so Connected is true only
 * while a clip is set. Under Unity's == operator, a destroyed clip compares equal to null.
 */
using Carbon.Attributes;
using UnityEngine.Video;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Helper class for UI data wrapping
    /// </summary>
    public class UIVideoClip : UINullableValue<VideoClip>
    {
        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIVideoClip>.SampleNames; }
        }

        protected override VideoClip DefaultValue
        {
            get { return null; }
        }

        public override bool Equals(VideoClip value)
        {
            return Value == value;
        }
    }
}
