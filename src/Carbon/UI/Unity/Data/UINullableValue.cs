using Carbon.Attributes;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Specialisation of UIValue that allows us to change our nullable state depending on value.
    /// </summary>
    public abstract class UINullableValue<TValue> : UIValue<TValue>
    {
        [DataBindable]
        public UIBool Connected = new UIBool();

        /// <summary>
        /// False while the value equals the default, for example a null reference.
        /// </summary>
        public override bool HasValue
        {
            get { return !Equals(DefaultValue); }
        }

        protected override bool WouldConnect(TValue value)
        {
            // This checks the current Value rather than the argument. The setter assigns mValue
            // before calling, so the two agree.
            return !Equals(DefaultValue);
        }

        protected override void OnConnect()
        {
            base.OnConnect();
            Connected.Value = true;
        }

        protected override void OnDisconnect()
        {
            // Connected is cleared before the base resets the value to its default.
            Connected.Value = false;
            base.OnDisconnect();
        }
    }
}
