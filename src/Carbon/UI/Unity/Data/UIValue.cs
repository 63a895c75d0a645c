using Carbon.Core;
using System;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Base type for all mvc-enabled u.i. data wrapping
    /// </summary>
    /// <typeparam name="TValue">Value type.</typeparam>
    public abstract class UIValue<TValue> : UIData, IEquatable<TValue>
    {
        public static readonly Type kType = typeof(TValue);
        public static readonly TValue kDefault = default(TValue);
        protected TValue mValue;
        private bool mConnected;

        public UIValue()
        {
            // A virtual call from the base constructor: DefaultValue overrides must not rely on
            // anything set in a subclass constructor body. Since mConnected starts false, this
            // assignment always runs the connect logic.
            Value = DefaultValue;
        }

        //-------------------------------------------------------------------------- PROPS
        /// <summary>
        /// Default value for this datum.
        /// </summary>
        protected virtual TValue DefaultValue { get { return default(TValue); } }

        protected virtual TValue GetInternalValue()
        {
            return mValue;
        }

        /// <summary>
        /// Is used a lot in the rendering loop, so don't perform any expensive operations
        /// </summary>
        public override bool HasValue
        {
            // Always true at this level; nullable subclasses derive it from the value.
            get { return true; }
        }

        protected virtual bool WouldConnect(TValue value)
        {
            return true;
        }

        /// <summary>
        /// Gets or sets stored value.
        /// </summary>
        public TValue Value
        {
            get { return GetInternalValue(); }
            set
            {
                // Skipped only when the value is equal and already connected. A disconnected
                // instance accepts even an equal value so that it can reconnect.
                if (Equals(value) == false || mConnected == false)
                {
                    // Disconnect runs before the new value is stored; OnDisconnect resets mValue,
                    // which is then overwritten below.
                    if (mConnected == true)
                    {
                        mConnected = false;
                        OnDisconnect();
                    }

                    mValue = value;

                    // Order: the version is bumped before OnConnect and OnUpdate, so listeners see
                    // the new version.
                    if (WouldConnect(mValue) == true)
                    {
                        mConnected = true;
                        UpdateDataVersion();
                        OnConnect();
                        OnUpdate();
                    }
                }
            }

        }

        public abstract bool Equals(TValue value);

        /// <summary>
        /// By default HasValue will be true, 
        /// but by overriding ClearValue you can use that to set a flag in your implementation
        /// if that's important to you
        /// </summary>
        public virtual void ClearValue()
        {
            // Only disconnects. Subclasses that need a flag or a specific cleared value override
            // this.
            if (mConnected == true)
            {
                mConnected = false;
                OnDisconnect();
            }
        }

        public void ForceDirty()
        {
            SetDirty();
        }

        public override Type Type
        {
            get { return kType; }
        }

        protected override void OnDisconnect()
        {
            // After a disconnect the stored value falls back to the default.
            mValue = DefaultValue;
        }
    }
}
