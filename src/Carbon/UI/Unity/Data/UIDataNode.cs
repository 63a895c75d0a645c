/*
 * Holds one UIData in a UIValueRef together with a UIDataBindingProcessor for the bindings
 * registered to this node. Constructing the node or setting Data passes the current data straight
 * through the processor, and Update does nothing while the ref has no value. UIDataBinder checks
 * AvailableToProcess before updating the node each frame.
 */
namespace Carbon.UI.Unity
{
    using Carbon.Core;
    using Carbon.Core.Collections;
    using System;

    public class UIDataNode
    {
        public UIData Data
        {
            get
            {
                return mData.Value;
            }
            set
            {
                // Bindings are reprocessed immediately, even if the same data is set again.
                mData.Value = value;
                Update();
            }
        }

        public UIDataBindingProcessor Processor
        {
            get
            {
                return mProcessor;
            }
        }

        public bool AvailableToProcess
        {
            get
            {
                return mAvailableToProcess;
            }
        }

        public UIDataNode(UIData data)
        {
            mProcessor = new UIDataBindingProcessor();
            mData = new UIValueRef<UIData>();
            mAvailableToProcess = true;

            mData.Initialize(data);
            Update();
        }

        public void Register(UIDataBindingData binding)
        {
            mProcessor.Add(binding);
        }

        public void Unregister(UIDataBindingData binding)
        {
            mProcessor.Remove(binding);
        }

        public void Update()
        {
            if (mData.HasValue)
            {
                mProcessor.Update(mData.Data);
            }
        }

        public Type EvaluateType(Collection<Name[]> path)
        {
            // When Data is null, the extension method returns null.
            return Data.EvaluateType(path);
        }

        public UIData EvaluatePath(Collection<Name[]> path)
        {
            return Data.EvaluatePath(path);
        }

        public void SetAvailableToProcess(bool available)
        {
            mAvailableToProcess = available;
        }

        private UIValueRef<UIData> mData;
        private UIDataBindingProcessor mProcessor;
        private bool mAvailableToProcess;
    }
}
