/*
 * List provider whose slots are UIValueRef wrappers pointing at shared cached TUIData instances,
 * rather than slots owning their own values. Slots are created empty. AssignInternal fills a slot
 * by swapping its reference to the cached datum for the new value, unless the current datum
 * already equals that value. Refresh runs the base refresh; when it reports a change, First is
 * pointed at slot 0's datum, or null when the list is empty, and the change is raised.
 */
using System;
using Carbon.Core.Collections;

namespace Carbon.UI.Unity
{
    public class UICachedValueProvider<TValue, TUIData> : UIDataProviderBase<TValue, UIValueRef<TUIData>>
        where TUIData : UICachedValue<TValue, TUIData>, new() 
    {
        //-------------------------------------------------------------------------- MVC
        [DataBindable]
        public UIValueRef<TUIData> First;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UICachedValueProvider(int capacity) : base(capacity) { }

        /// <summary>
        /// Returns the item data holder at the given index.
        /// </summary>
        public override UIData GetItemAtIndex(int i)
        {
            // An empty slot yields null. Otherwise this returns the shared cached datum, which is
            // itself null until the slot is first assigned.
            UIValueRef<TUIData> item = this[i];
            if (item == null)
                return null;

            return item.Value;
        }


        /// <summary>
        /// Returns the index holding the item with the given data.
        /// </summary>
        public override int GetIndexOfItem(UIData item)
        {
            // Data of any other type skips the search and returns -1.
            TUIData asTypedData = item as TUIData;
            if (asTypedData != null)
            {
                //--------------------------------------------------------------------------
                // ALWAYS - go linear time, safer if duplicate or late comers.
                int count = Count;
                for (int i = 0; i < count; i++)
                {
                    TUIData tested = this[i].Value;
                    if (tested != null)
                    {
                        // Matches either the very same datum or one holding an equal value. With
                        // duplicates, the first matching slot wins.
                        if (tested == item || tested.Equals(asTypedData.Value))
                            return i;
                    }
                }


            }

            return -1;
        }

        public override void Refresh(Collection<TValue> source)
        {
            if (RefreshInternal(source))
            {
                First.Value = Count > 0
                    ? this[0].Value
                    : default(TUIData);
                OnChangeInternal();
            }
        }

        public override int GetIndexOfValue(UIData valueHolder)
        {
            if (valueHolder == null)
                return -1;

            TUIData asTyped = (TUIData)valueHolder;
            if (asTyped == null)
                return -1;

            for (int i = 0; i < Count; i++)
            {
                UIValueRef<TUIData> itemValue = this[i];
                // Compares raw values rather than wrapper identity. Slots whose reference holds no
                // datum are skipped.
                if (itemValue.Value != null && object.Equals(asTyped.Value, itemValue.Value.Value))
                    return i;
            }

            return -1;
        }

        //-------------------------------------------------------------------------- BACKING METHODS
        protected override void InitializeInternal(ref UIValueRef<TUIData> item)
        {
            // NOTE: container will do an outlined assign afterwards.
            UIValueRef<TUIData> newItem = new UIValueRef<TUIData>();
            // Each slot gets its own ref, parented to this provider and initialized with no value.
            // Per the note above, the real value is assigned afterwards.
            newItem.Parent = Self;
            newItem.Initialize(null);
            item = newItem;
        }

        protected override bool AssignInternal(ref UIValueRef<TUIData> item, TValue value)
        {
            // Returns false when the slot already holds an equal value, so no cache lookup
            // happens. It returns true after the reference is replaced.
            if(item.Value != null && item.Value.Equals(value))
                return false;

            item.Value = UICachedValue<TValue, TUIData>.GetCached(value);
            return true;
        }

        protected override void ClearInternal(ref UIValueRef<TUIData> item)
        {
            item.ClearValue();
        }
    }
}
