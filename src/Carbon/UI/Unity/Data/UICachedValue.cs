/*
 * Base for UI values whose wrappers are shared through a per-type cache. GetCached returns a
 * TUIData from UICache for a raw value. Every update check first asks the subclass whether the
 * held value is still valid; if not, the value is evicted from the cache and cleared. Cache sizing
 * is stored per value type in a static table that subclasses fill through SetCacheDefaults.
 */
using System;
using System.Collections.Generic;
using Carbon.Core;

namespace Carbon.UI.Unity
{
    /// <summary>
    /// Base type for all mvc-enabled u.i. data wrapping
    /// Specialisation for data that can be cached
    /// </summary>
    /// <typeparam name="TValue">Value type.</typeparam>
    public abstract class UICachedValue<TValue, TUIData> : UINullableValue<TValue>
        where TUIData : UICachedValue<TValue, TUIData>, new()
    {
        /// <summary>
        /// Keyed by the TValue type. Key holds the initial cache size and Value the grow size.
        /// </summary>
        protected static readonly Dictionary<Type, KeyValuePair<int, int>> sTypedCacheBehaviour = new Dictionary<Type, KeyValuePair<int, int>>();

        protected const int kDefaultInitialSize = 16;
        protected const int kDefaultGrowSize = 16;

        protected abstract bool IsValid { get; }

        protected sealed override bool CheckShouldUpdate()
        {
            // An invalid held value is removed from the cache and the datum is cleared. This check
            // then reports no update instead of deferring to the base check.
            if (HasValue && !IsValid)
            {
                UICache<TValue, TUIData>.Invalidate(Value);
                ClearValue();
                return false;
            }

            return base.CheckShouldUpdate();
        }

        protected static void SetCacheDefaults(int initialSize, int growSize)
        {
            sTypedCacheBehaviour[ReflectionTypeHelpers.GetType<TValue>.kType] = new KeyValuePair<int, int>(initialSize, growSize);
        }

        /// <summary>
        /// Get the cache size info for the type.
        /// </summary>
        public static void GetCacheSizeInfo(out int initialSize, out int growSize)
        {
            // Types that never called SetCacheDefaults fall back to 16 initial slots and a grow
            // step of 16.
            initialSize = kDefaultInitialSize;
            growSize = kDefaultGrowSize;

            KeyValuePair<int, int> size;
            if (sTypedCacheBehaviour.TryGetValue(ReflectionTypeHelpers.GetType<TValue>.kType, out size))
            {
                initialSize = size.Key;
                growSize = size.Value;
            }
        }

        /// <summary>
        /// Get a cached item
        /// </summary>
        public static TUIData GetCached(TValue value)
        {
            return UICache<TValue, TUIData>.Get(value);
        }
    }
}
