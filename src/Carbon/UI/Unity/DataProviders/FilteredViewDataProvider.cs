/*
 * Presents a filtered and optionally sorted view of another IUIDataProvider by keeping a list of
 * source positions in view order. SetSource moves the OnChange subscription to the new source, so
 * each source change runs HandleOnChange, which rebuilds that list and then raises this view's own
 * OnChange. SetFilter and SetSort store their delegate and rebuild the same way. Lookups translate
 * a view position into a source position through the list.
 */
using System;
using System.Collections.Generic;
using Carbon.Core.Collections;
using UnityEngine.Assertions;

namespace Carbon.UI.Unity.DataProviders {

    public class FilteredViewDataProvider : IUIDataProvider {
        IUIDataProvider                    mSource;
        /// <summary>
        /// Source positions in view order; Filter clears and refills it on every rebuild, so it
        /// never holds stale entries.
        /// </summary>
        readonly Collection<int>           mFilteredIndexes;

        Func<UIData, bool>                 mFilter;
        Comparison<UIData>                 mSortFunc;
        /// <summary>
        /// Adapts SortIndex so the index list can be sorted by the items the indexes point at; null
        /// whenever no sort function is set.
        /// </summary>
        IComparer<int>                     mIndexSortFunc;

        public bool IsValid {
            get { return mSource != null; }
        }

        public FilteredViewDataProvider(int maxCapacity) {
            mFilteredIndexes = new Collection<int>(maxCapacity);
        }

        /// <summary>
        /// Returns false and does nothing when the same source is passed again. It rebuilds the
        /// index list but does not raise OnChange, unlike SetFilter and SetSort.
        /// </summary>
        public bool SetSource(IUIDataProvider dataProvider) {
            bool bChanged = false;
            if (mSource != dataProvider) {
                if (mSource != null)
                    mSource.OnChange -= HandleOnChange;
                mSource = dataProvider;
                if (mSource != null)
                    mSource.OnChange += HandleOnChange;
                bChanged = true;
                ProcessData();
            }
            return bChanged;
        }

        public void SetFilter(Func<UIData, bool> filter, bool forceUpdate) {
            // A delegate equal to the current one counts as unchanged; pass forceUpdate when the
            // filter's captured state has changed and the list must be rebuilt anyway.
            bool bChanged = mFilter != filter;
            mFilter = filter;
            if (bChanged || forceUpdate)
                HandleOnChange();
        }

        public void SetSort(Comparison<UIData> sortFunction, bool forceUpdate) {
            bool bChanged = mSortFunc != sortFunction;
            if (bChanged) {
                mSortFunc = sortFunction;
                // The comparer is built once and reused, because SortIndex reads mSortFunc at call
                // time; a later change of sort needs no new comparer.
                if (mSortFunc != null && mIndexSortFunc == null)
                    mIndexSortFunc = new Collection<int>.ComparisonComparer(SortIndex);
                else if (mSortFunc == null)
                    mIndexSortFunc = null;
            }
            if (bChanged || forceUpdate)
                HandleOnChange();
        }

        void HandleOnChange() {
            ProcessData();
            OnChange?.Invoke();
        }

        /// <summary>
        /// Sorting runs after filtering so only kept indexes are ordered. For example, with filter
        /// result [0, 2, 3] and a sort that puts item 3 first, the list becomes [3, 0, 2] or [3, 2,
        /// 0], depending on the sort function.
        /// </summary>
        void ProcessData() {
            Filter();
            if (mIndexSortFunc != null)
                mFilteredIndexes.Sort(mIndexSortFunc, 0, mFilteredIndexes.Count);
        }

        void Filter() {
            mFilteredIndexes.Clear();
            if (mSource == null)
                return;

            if (mFilter == null) {
                // With no filter, every source position 0..Count-1 is kept in source order until
                // sorted.
                for (int i = 0; i < mSource.Count; i++) {
                    mFilteredIndexes.Add(i);
                }
                return;
            }

            for (int i = 0; i < mSource.Count; i++) {
                if (mFilter(mSource.GetItemAtIndex(i)))
                    mFilteredIndexes.Add(i);
            }
        }

        int SortIndex(int x, int y) {
            // Compares the source items the two indexes point at, not the index numbers.
            return mSortFunc(mSource.GetItemAtIndex(x), mSource.GetItemAtIndex(y));
        }

        #region IUIDataProvider implementation

        public int Capacity {
            get  {
                if (mSource == null)
                    return 0;
                return mSource.Capacity;
            }
        }

        public int Count {
            get {
                if (mSource == null)
                    return 0;
                if (mFilter == null)
                    return mSource.Count;
                return mFilteredIndexes.Count;
            }
        }

        public event DataProviderUpdateDelegate            OnChange;

        public int GetIndexOfItem(UIData item) {
            if (mSource == null)
                return -1;

            // Translates the source's index for the item into a position in this view, so the
            // result is a view position and not a source position.
            return mFilteredIndexes.IndexOf(mSource.GetIndexOfItem(item));
        }

        public UIData GetItemAtIndex(int i) {
            if (mSource == null)
                return null;

            // i is a view position; with kept indexes [2, 0], i = 0 returns source item 2 and i =
            // 2 returns null.
            if (i < 0 || i >= mFilteredIndexes.Count)
                return null;

            return mSource.GetItemAtIndex(mFilteredIndexes[i]);
        }

        public int GetIndexOfValue(UIData uiData) {
            if (mSource == null)
                return -1;

            return mFilteredIndexes.IndexOf(mSource.GetIndexOfValue(uiData));
        }
        #endregion
    }
}
