/*
 * Wraps a StreamableAssetDescriptor as UI data. kNoAsset serves as both the starting value and the
 * value after clearing.
 */
using Carbon.Attributes;
using Carbon.Core;
using System;

namespace Carbon.UI.Unity
{
    [DataModelObject]
    public sealed class UIStreamableAssetDescriptor : UIValue<StreamableAssetDescriptor>
    {
        //-------------------------------------------------------------------------- SET
        public static readonly StreamableAssetDescriptor kNoAsset = StreamableAssetDescriptor.kNoAsset;

        //-------------------------------------------------------------------------- PROPS

        protected override UIDataProfileSampleNames ProfileSampleNames
        {
            get { return UIDataProfileSampleNameProvider<UIStreamableAssetDescriptor>.SampleNames; }
        }

        protected override StreamableAssetDescriptor DefaultValue
        {
            get { return kNoAsset; }
        }

        public override bool Equals(StreamableAssetDescriptor value)
        {
            return Value.Equals(value);
        }

        /// <summary>
        /// Clearing assigns kNoAsset through the Value setter instead of only disconnecting. The
        /// full disconnect, store and connect sequence runs, unless the value is already kNoAsset
        /// while connected.
        /// </summary>
        public override void ClearValue()
        {
            Value = kNoAsset;
        }
    }
}
