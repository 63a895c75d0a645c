using System;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// A list of UIValue holders, one per source value, that is reused across refreshes.
    /// </summary>
    public class UIValueProvider<TValue, TUIData> : UIDataProviderBase<TValue, TUIData>
        where TUIData : UIValue<TValue>, new()
    {
        //-------------------------------------------------------------------------- MVC
        [DataBindable] public UIValueRef<TUIData> First;
        private readonly bool mPrePopulate;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="capacity">Amount of items youll need before needing to expand the array</param>
        public UIValueProvider(int capacity, bool prePopulate = false)
        {
            mPrePopulate = prePopulate;
            Setup(capacity);
        }

        //-------------------------------------------------------------------------- BACKING METHODS
        protected override void InitializeInternal(ref TUIData item)
        {
            // Without prePopulate, slots stay null until AssignInternal first writes them. With
            // it, every slot is allocated up front.
            item = mPrePopulate ? Activator.CreateInstance<TUIData>() : default(TUIData); // Only initialize members when refreshed
        }

        //-------------------------------------------------------------------------- API
        /// <summary>
        /// Returns the item data holder at the given index.
        /// </summary>
        public override UIData GetItemAtIndex(int i)
        {
            return this[i];
        }

        /// <summary>
        /// Returns the index holding the item with the given data.
        /// </summary>
        public override int GetIndexOfItem(UIData item)
        {
            // Try to get the item type.
            UIValue<TValue> asTypedData = item as UIValue<TValue>;
            if (asTypedData != null)
            {
                //--------------------------------------------------------------------------
                // ALWAYS - go linear time, safer if duplicate or late comers.
                int count = Count;
                for (int i = 0; i < count; i++)
                {
                    UIValue<TValue> tested = this[i];
                    if (tested != null)
                    {
                        // Matches by identity or by equal value, so with duplicate values the
                        // first index wins.
                        if (tested == item || tested.Equals(asTypedData.Value))
                            return i;
                    }
                }
            }

            return -1;
        }

        public override void Refresh(Core.Collections.Collection<TValue> source)
        {
            if (RefreshInternal(source))
            {
                // First is updated only when something changed, and before notification so
                // handlers see the new first item.
                First.Value = Count > 0
                    ? this[0]
                    : default(TUIData);
                OnChangeInternal();
            }
        }

        public override int GetIndexOfValue(UIData valueHolder)
        {
            if (valueHolder == null)
                return -1;

            // A holder of another type throws InvalidCastException at this cast.
            TUIData asTyped = (TUIData)valueHolder;
            if (asTyped == null)
                return -1;

            for (int i = 0; i < Count; i++)
            {
                // Slots below Count are never null, because AssignInternal allocates before
                // writing.
                if (object.Equals(asTyped.Value, this[i].Value))
                    return i;
            }

            return -1;
        }

        public override void ForceDirty()
        {
            // NOTE: whilst UIValueProvider items can bind themselves directly to views they removed,
            // items are also bound to our property value refs and we need to dirty those bindings as well.
            // See GenericUILobbyLanguageSelector.
            for (int i = 0; i < Count; ++i)
            {
                this[i].ForceDirty();
            }

            base.ForceDirty();
        }

        //-------------------------------------------------------------------------- BACKING METHODS
        protected override bool AssignInternal(ref TUIData item, TValue value)
        {
            // An unchanged value returns false, so it does not make the refresh dirty.
            if (item != null && item.Equals(value))
                return false;

            if (item == null)
                item = Activator.CreateInstance<TUIData>();

            item.Value = value;
            return true;
        }

        protected override void ClearInternal(ref TUIData item)
        {
            // The holder object stays in its slot for reuse. Only its value is cleared.
            item.ClearValue();
        }
    }
}
