/*
 * Keeps one pooled TUIData wrapper for each distinct TValue in a static cache, and each closed
 * generic type pair has its own cache. Get either reuses the wrapper already stored for a value or
 * takes one from a StackPool and stores it. It also points the wrapper's OnReferencesChanged at
 * HandleReferencesChanged. When the wrapper's reference count falls to zero, Release removes the
 * entry, clears the value and returns the wrapper to the pool. Invalidate and InvalidateAll remove
 * entries and call ClearValue but do not return wrappers to the pool.
 */
namespace Carbon.UI.Unity
{
    using Carbon.Core;
    using Carbon.Core.Collections;
    using Carbon.Core.Pooling;

    using System;
    using System.Collections.Generic;

    public class UICache<TValue, TUIData> where TUIData : UICachedValue<TValue, TUIData>, new()
    {
        public static IEnumerable<KeyValuePair<TValue, TUIData>> KeyValuePairs
        {
            get
            {
                return sCache.mCachedValues;
            }
        }

        /// <summary>
        /// sEmpty is the one shared wrapper that Reserve hands out for a null reference-type key.
        /// It is never stored in the dictionary or the pool.
        /// </summary>
        static UICache()
        {
            sEmpty = new TUIData();
            sCache = new UICache<TValue, TUIData>();
        }

        public static TUIData Get(TValue value)
        {
            return sCache.Reserve(value);
        }

        /// <summary>
        /// Unlike Get, this never creates an entry. It returns null when the value has no cached
        /// wrapper.
        /// </summary>
        public static TUIData GetCachedData(TValue value)
        {
            TUIData dataRef;
            sCache.mCachedValues.TryGetValue(value, out dataRef);
            return dataRef;
        }

        public static void Invalidate(TValue value)
        {
            sCache.InternalInvalidate(value);
        }

        public static void InvalidateAll()
        {
            sCache.InternalInvalidateAll();
        }

        internal static readonly UICache<TValue, TUIData> sCache;
        internal static readonly TUIData sEmpty;

        private void InternalInvalidate(TValue value)
        {
            TUIData dataValue;
            if (mCachedValues.TryGetValue(value, out dataValue))
            {
                mCachedValues.Remove(value);
                dataValue.ClearValue();
            }
        }

        private void InternalInvalidateAll()
        {
            bool invalidationProblem = false;
            // Can't call clear values while iterating the dictionary,
            // so build up a collection to clear first.
            foreach (KeyValuePair<TValue, TUIData> keyValue in mCachedValues)
            {
                mCachedValuesToClear.Add(keyValue.Value);
            }
            // Entries are removed before any ClearValue call, and the wrappers are not released
            // back to the pool here.
            mCachedValues.Clear();

            foreach (TUIData dataValue in mCachedValuesToClear)
            {
                invalidationProblem = invalidationProblem || dataValue.IsReferenced();
                dataValue.ClearValue();
            }

            // Emptied so that the scratch collection holds no wrappers between calls.
            mCachedValuesToClear.Clear();
        }

        private UICache()
        {
            int cacheCapacity;
            int cacheGrowthDelta;
            // The cached-value type supplies the starting capacity for the dictionary, the scratch
            // list and the pool, and also the pool's growth step.
            UICachedValue<TValue, TUIData>.GetCacheSizeInfo(out cacheCapacity, out cacheGrowthDelta);
            mCachedValues = new Dictionary<TValue, TUIData>(cacheCapacity);
            mCachedValuesToClear = new Collection<TUIData>(cacheCapacity);
            mPool = new StackPool<TUIData>(cacheCapacity, cacheGrowthDelta, null, true);
            // A single delegate is built here and shared by every wrapper, so Reserve does not
            // allocate one each time.
            mReferencesChanged = new Action<UIData>(HandleReferencesChanged);
        }

        /// <summary>
        /// Runs on every AddReference and RemoveReference. For example, with two references,
        /// removing one keeps the entry, and removing the second releases the wrapper.
        /// </summary>
        private void HandleReferencesChanged(UIData data)
        {
            if (data.IsReferenced())
            {
                return;
            }

            Release((TUIData)data);
        }

        public TUIData Reserve(TValue value)
        {
            // Only reference types can be null. Dictionary rejects null keys, so null gets the
            // shared sEmpty instead.
            if (!ReflectionTypeHelpers.GetType<TValue>.kType.IsValueType && value == null)
            {
                return sEmpty;
            }

            TUIData dataValue;
            if (!mCachedValues.TryGetValue(value, out dataValue))
            {
                dataValue = mPool.Reserve();
                mCachedValues.Add(value, dataValue);

                // The callback is attached only on first reservation; later Reserve calls for the
                // same value return the existing wrapper unchanged.
                dataValue.OnReferencesChanged = mReferencesChanged;
                dataValue.Value = value;
            }

            return dataValue;
        }

        /// <summary>
        /// InternalInvalidate removes the dictionary entry and clears the value. The callback is
        /// then detached, so later count changes on the pooled object cannot trigger another
        /// Release.
        /// </summary>
        public void Release(TUIData data)
        {
            // Invalidate data value
            if (data.HasValue)
            {
                InternalInvalidate(data.Value);
            }

            data.OnReferencesChanged = null;
            mPool.Release(data);
        }

        private StackPool<TUIData> mPool;
        private Collection<TUIData> mCachedValuesToClear;
        private Dictionary<TValue, TUIData> mCachedValues;
        private Action<UIData> mReferencesChanged;
    }
}
