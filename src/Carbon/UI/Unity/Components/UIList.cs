/*
 * Shows a data provider's items through a fixed pool of list-item objects, cloned from one
 * template, and keeps a selection and a scroll position over that data. Incoming data is wrapped
 * in a FilteredViewDataProvider that applies filter and sort; its change callback recomputes the
 * scroll offset and rebinds the pool. Rebinding takes one of two paths. One path binds each pool
 * slot to the item at the slot index plus the scroll offset. The other keeps each data item pinned
 * to the same pool object for as long as it stays in the view. A scroll bar drives Scroll through
 * delegates, and grid layout settings decide how many items fit per row and per page.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Carbon.Attributes;
using Carbon.Core;
using Carbon.Core.Collections;
using Carbon.Core.Unity;

using Carbon.UI.Unity.DataProviders;


// ReSharper disable once CheckNamespace
namespace Carbon.UI.Unity
{
    /// <summary>
    /// Selection indices are positions in the filtered data, while mListItems indices are pool
    /// slots; the two differ by mScrollOffset.
    /// </summary>
    public class UIList : UIWidgetComponent, IScrollHandler, IRectUpdate
    {
        public enum ItemClickBehavior
        {
            Select,
            None
        }

        public enum InvalidDataBehavior
        {
            Collapse,
            LeaveBlank
        }


        /// <summary>
        /// Name given to the template object that Awake creates in the editor when no master item
        /// is assigned.
        /// </summary>
        const string kTemplateName = "ListItem";

        /// <summary>
        /// Size of the item pool built in Initialize, which also sets how many items are visible at
        /// once.
        /// </summary>
        [SerializeField]
        protected int m_MaxItems = 5;
        [SerializeField]
        private ItemClickBehavior m_ItemClickBehavior = ItemClickBehavior.None;
        [SerializeField]
        private bool m_SelectFirstItem = true;

        [SerializeField]
        private UIListItem m_ListItemMaster;
        [SerializeField]
        private UIScrollBar m_ScrollBar;
        [SerializeField]
        private UIScrollView m_ScrollView;

        [SerializeField]
        private InvalidDataBehavior m_InvalidDataBehavior;
        /// <summary>
        /// When true, each data item stays on the same pool object across refreshes, instead of
        /// every slot being rebound by position.
        /// </summary>
        [SerializeField]
        private bool m_MaintainDataObjectLinks = false;

        [HideInInspector]
        [SerializeField]
        private List<UIListItem> mListItems;

        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        private int mSelectedIndex = -1;
        /// <summary>
        /// Index in the filtered data of the item shown in pool slot 0.
        /// </summary>
        private int mScrollOffset;
        /// <summary>
        /// Number of items in one scroll row; scroll offsets are kept as multiples of it.
        /// </summary>
        private int mScrollItemStride = 1;

        /// <summary>
        /// These three collections exist only when m_MaintainDataObjectLinks is set: the
        /// data-to-item links, a scratch list of stale data, and the pool objects free for new
        /// data.
        /// </summary>
        private Dictionary<UIData, UIListItem> mDataMap;
        private Carbon.Core.Collections.Collection<UIData> mListItemsToCleanup;
        private Carbon.Core.Collections.Collection<UIListItem> mUnassignedListItems;

        private FilteredViewDataProvider mFilteredDataProvider; // this is always the data we should be using. it filters/sorts the provided source data
        private readonly DataProviderUpdateDelegate mRefreshDataCallback;

        /// <summary>
        /// Items visible per page, worked out from the grid as items per row times rows.
        /// </summary>
        private int mMaxScrollItemsVisible;
        /// <summary>
        /// Last normalized scroll bar value, from 0 to 1, kept so that a filter change can put the
        /// offset back at the same relative position.
        /// </summary>
        private float mCurrentScrollValue;
        private UIData mSelectedValueData;

        /// <summary>
        /// The callback is stored once in a readonly field so that the same delegate instance can
        /// be added to and removed from OnChange.
        /// </summary>
        public UIList()
        {
            mRefreshDataCallback = RefreshDataForFilterChange;
            mFilteredDataProvider = new FilteredViewDataProvider(m_MaxItems);
        }

        // ReSharper disable once UnusedMember.Local
        protected void Awake()
        {
            // Only in the editor, outside play mode: builds a template child so the list always
            // has a master item to clone.
            if (!Application.isPlaying && m_ListItemMaster == null)
            {
                var templateObject = new GameObject(kTemplateName);
                templateObject.transform.SetParent(Transform, false);
                m_ListItemMaster = templateObject.AddComponent<UIListItem>();
            }
        }

        /// <summary>
        /// Clearing DataProvider through its setter detaches the source, then the change callback
        /// is removed before the filtered provider is dropped.
        /// </summary>
        protected override void Deinitialize()
        {
            base.Deinitialize();
            DataProvider = null;
            mFilteredDataProvider.OnChange -= mRefreshDataCallback;
            mFilteredDataProvider = null;
        }

        protected override void Initialize()
        {
            base.Initialize();

            // build out the row prefabs
            if (mListItems.Count < m_MaxItems)
            {
                // We want to add the master item to our Data Providers
                mListItems.Add(m_ListItemMaster.GetComponent<UIListItem>());

                // Use the 1st as template/master, duplicate others and add to lists
                for (int i = 1; i < m_MaxItems; ++i)
                {
                    // Slot 0 is the master itself, so slots 1 to m_MaxItems-1 are clones, parented
                    // wherever GetItemTransform chooses.
                    var newItem = Instantiate(m_ListItemMaster, GetItemTransform(i), false);
                    mListItems.Add(newItem);
                }
            }

            // register to row pressed message and perform setup on row objects
            for (int i = 0; i < m_MaxItems; ++i)
            {
                mListItems[i].name = string.Format("List Item {0}", i);
                // The slot index is stored on the item. OnListItemMouseDown instead looks the slot
                // up with IndexOf.
                mListItems[i].Index = i;

                mListItems[i].RegisterEvent(UIEvent.EventType.MouseDown, OnListItemMouseDown);

                foreach (var component in mListItems[i].GetComponentsInChildren<UIComponent>())
                {
                    component.PostSetup();
                }
            }

            if (m_ScrollBar != null)
            {
                // The scroll bar reads item counts and drives scrolling through these delegates,
                // so it never holds the data itself.
                m_ScrollBar.Scrollable = new ScrollAdapter
                {
                    ItemCountFunc = ScrollItemCount,
                    ItemsPerScrollFunc = ScrollItemStride,
                    ItemsPerPageFunc = ScrollItemsPerPage,
                    ScrollAction = Scroll,
                    ScrollActiveFunc = ScrollActiveCheck
                };

                // Moving the scroll bar to the last sibling keeps it after the list items in the
                // hierarchy, so it draws on top of them.
                m_ScrollBar.transform.SetAsLastSibling();
                int horizontal = DetermineScrollSize(UIScrollBar.ScrollOrientation.Horizontal);
                int vertical = DetermineScrollSize(UIScrollBar.ScrollOrientation.Vertical);

                mMaxScrollItemsVisible = horizontal * vertical;
                // Stride is the number of items in one row along the scroll direction. Example: a
                // grid three wide and two tall that scrolls vertically gets 6 visible items and a
                // stride of 3.
                mScrollItemStride = (m_ScrollBar.Orientation == UIScrollBar.ScrollOrientation.Horizontal) ? horizontal : vertical;
            }

            if (m_MaintainDataObjectLinks)
            {
                mDataMap = new Dictionary<UIData, UIListItem>(m_MaxItems);
                mListItemsToCleanup = new Carbon.Core.Collections.Collection<UIData>(m_MaxItems);

                // In linked mode, every pool object starts hidden and free, and
                // RefreshDataWithLinks takes objects from this pool as data arrives.
                mUnassignedListItems = new Carbon.Core.Collections.Collection<UIListItem>(mListItems);
                foreach (UIListItem obj in mListItems)
                {
                    UIDataBindingHelpers.SetGameObjectActive(obj.gameObject, false);
                }
            }
        }

        /// <summary>
        /// Overridable hook for choosing the parent of each cloned item; by default, all clones sit
        /// under the list itself.
        /// </summary>
        protected virtual Transform GetItemTransform(int itemIndex)
        {
            return Transform;
        }

        /// <summary>
        /// Gets the selected UIListItem.
        /// </summary>
        /// <value>The selected item.</value>
        public UIListItem SelectedListItem
        {
            get
            {
                // Converts the data index to a pool slot. Example: selection 7 with offset 4 is
                // slot 3; a selection that is scrolled out of view gives null.
                int selectedIndex = mSelectedIndex - mScrollOffset;
                if (selectedIndex < 0 || selectedIndex >= mListItems.Count)
                {
                    return null;
                }

                return mListItems[selectedIndex];
            }
        }

        public Action OnResize { get; set; }

        /// <summary>
        /// Gets or sets the selected index.
        /// </summary>
        /// <value>The index of the selected index</value>
        [DataBindable]
        public int SelectedIndex
        {
            get
            {
                return mSelectedIndex;
            }
            set
            {
                if (mSelectedIndex != value)
                {
                    mSelectedIndex = value;
                    bool isItemInList = false;
                    // Updates every slot's highlight. If no slot matches, the selected item is off
                    // screen and the scroll bar is asked to bring it into view.
                    for (int i = 0; i < mListItems.Count; ++i)
                    {
                        // This only works when Scroll Offset is up to date
                        bool isSelectedItem = (i == (mSelectedIndex - mScrollOffset));
                        mListItems[i].Selected = isSelectedItem;

                        isItemInList |= isSelectedItem;
                    }

                    if (!isItemInList && m_ScrollBar != null)
                    {
                        m_ScrollBar.ScrollToItem(mSelectedIndex);
                    }
                    // Fires only when the index really changes, including a change to -1.
                    FireEvent(UISelectEvent.Get(this));
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected object.
        /// </summary>
        /// <value>The selected object</value>
        [DataBindable]
        public UIData SelectedObject
        {
            get
            {
                // Returns null when the filtered view holds no valid source.
                if (mFilteredDataProvider.IsValid == false)
                {
                    return null;
                }

                return mFilteredDataProvider.GetItemAtIndex(mSelectedIndex);
            }
            set
            {
                // Index lookup in the filtered view, so a hidden or absent item gives whatever
                // index GetIndexOfItem reports for a miss.
                SelectedIndex = mFilteredDataProvider.GetIndexOfItem(value);
            }
        }

        [DataBindable]
        public UIData SelectedValue
        {
            get
            {
                return mSelectedValueData;
            }
            set
            {
                // A non-null value binding is stored and re-resolved on every RefreshData, so the
                // selection follows the value across data changes.
                mSelectedValueData = value;
                if (mSelectedValueData != null)
                {
                    SelectedIndex = mFilteredDataProvider.GetIndexOfValue(mSelectedValueData);
                }
                else
                {
                    SelectedIndex = -1;
                }
            }
        }

        [DataBindable]
        public IUIDataProvider DataProvider
        {
            get
            {
                return mFilteredDataProvider;
            }
            set
            {
                // Validity is sampled before the swap so the change callback can be hooked or
                // unhooked only on a real change from invalid to valid or back, which avoids
                // double subscription.
                bool dataWasValid = mFilteredDataProvider.IsValid;
                if (mFilteredDataProvider.SetSource(value))
                {
                    // In select mode, new data resets scrolling to the top, and optionally selects
                    // the first row, before the rows are rebound.
                    if (m_ItemClickBehavior == ItemClickBehavior.Select && mListItems.Count > 0)
                    {
                        // Reset the Scroll Offset when we get new data
                        mScrollOffset = 0;

                        if (m_SelectFirstItem)
                        {
                            SelectedIndex = 0;
                        }
                    }

                    if (dataWasValid && !mFilteredDataProvider.IsValid)
                    {
                        // No data to change, remove refreshing ListItems
                        mFilteredDataProvider.OnChange -= mRefreshDataCallback;
                        CleanListItems();
                    }
                    else if (!dataWasValid && mFilteredDataProvider.IsValid)
                    {
                        // Has data to change, add refreshing ListItems
                        mFilteredDataProvider.OnChange += mRefreshDataCallback;
                    }

                    if (mFilteredDataProvider.IsValid)
                    {
                        // Runs the same path as a provider change notification, so new data is
                        // laid out at once.
                        mRefreshDataCallback.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// Gets ListItems.
        /// </summary>
        /// <value></value>
        public List<UIListItem> ListItems
        {
            get
            {
                return mListItems;
            }
        }

        protected virtual void RefreshData()
        {
            // The selected item is captured before rebinding, so after the rows change the
            // selection can be re-found by object even if its index moved.
            UIData data = SelectedObject;
            bool isLayoutGroupEnabled = false;

            // Disable layout group before making many changes to layout, enable after, to improve performance.
            if (mLayoutGroup != null && mLayoutGroup.enabled == true)
            {
                mLayoutGroup.enabled = false;
                isLayoutGroupEnabled = true;
            }

            if (m_MaintainDataObjectLinks)
            {
                RefreshDataWithLinks();
            }
            else
            {
                RefreshDataWithoutLinks();
            }

            // Select based on Index on data refresh
            // unless we have a value binding 
            if (mSelectedValueData != null)
            {
                // A value binding takes priority: its index is looked up again in the refreshed
                // data.
                SelectedIndex = mFilteredDataProvider.GetIndexOfValue(mSelectedValueData);
            }
            else
            {
                SelectedObject = data;
            }

            if (isLayoutGroupEnabled == true)
            {
                mLayoutGroup.enabled = true;
            }

            // With first-item selection on, an empty or lost selection falls back to index 0.
            if (m_SelectFirstItem && mSelectedIndex < 0)
            {
                SelectedIndex = 0;
            }

            FireEvent(UIRefreshEvent.Get(this));
        }

        /// <summary>
        /// Called when the filtered data changes. It keeps the scroll bar's relative position and
        /// snaps the offset to a whole row under the new item count.
        /// </summary>
        protected virtual void RefreshDataForFilterChange()
        {
            int lastGoodOffset = mScrollOffset;
            // Largest offset that still fills a page. Example: 23 items with 6 visible give 17.
            int totalCountMinusMatchingItemsRows = Mathf.Max((int)ScrollItemCount() - mMaxScrollItemsVisible, 0);

            if (mScrollItemStride == 0)
            {
                // A zero stride would make the row maths below divide by zero, so nothing is
                // refreshed.
                return;
            }

            // update total count so it's a multiple of stride otherwise the remainder from the last row 
            // won't be reachable since it'll fail the range validation below
            if ((totalCountMinusMatchingItemsRows % mScrollItemStride) != 0)
            {
                // Rounds up to a whole row. Example: 17 with stride 2 becomes 18, so the last
                // partial row can still be reached.
                totalCountMinusMatchingItemsRows = totalCountMinusMatchingItemsRows - (totalCountMinusMatchingItemsRows % mScrollItemStride) + mScrollItemStride;
            }

            // first we need to project where the slider was before the list changed
            int prefilterOffset = Mathf.FloorToInt(totalCountMinusMatchingItemsRows * mCurrentScrollValue);
            int desiredMovementAmt;
            if (lastGoodOffset < prefilterOffset)
            {
                // The movement is rounded away from the current offset to a whole number of rows:
                // up when moving forward, down when moving back.
                desiredMovementAmt = Mathf.CeilToInt((float)(prefilterOffset - lastGoodOffset) / mScrollItemStride) * mScrollItemStride;
            }
            else
            {
                desiredMovementAmt = Mathf.FloorToInt((float)(prefilterOffset - lastGoodOffset) / mScrollItemStride) * mScrollItemStride;
            }

            // clamp the stride to account for whole row movement
            int possibleOffset = lastGoodOffset + desiredMovementAmt;
            int clampedOffset;
            // Reaching or passing the end pins the offset to the last page. Anything else is
            // clamped into range and rounded down to a row boundary.
            if (possibleOffset >= totalCountMinusMatchingItemsRows)
            {
                clampedOffset = totalCountMinusMatchingItemsRows;
            }
            else
            {
                possibleOffset = Mathf.Clamp(possibleOffset, 0, totalCountMinusMatchingItemsRows);
                clampedOffset = possibleOffset - (possibleOffset % mScrollItemStride);
            }

            mScrollOffset = clampedOffset;
            RefreshData();
        }

        /// <summary>
        /// Linked mode. Each data item keeps its pool object while it stays in the filtered view,
        /// and objects are recycled only for data that left the view. The return value reports
        /// whether any link was removed or added.
        /// </summary>
        private bool RefreshDataWithLinks()
        {
            bool anyChanged = false;
            // Every linked data item starts as stale; those still present in the view are then
            // taken off the stale list.
            mListItemsToCleanup.Clear();

            // find all the data items that need to be cleaned up
            foreach (KeyValuePair<UIData, UIListItem> entry in mDataMap)
            {
                mListItemsToCleanup.Add(entry.Key);
            }

            // remove items that are still be shown
            for (int i = 0; mFilteredDataProvider.IsValid && i < mFilteredDataProvider.Count; ++i)
            {
                UIData data = mFilteredDataProvider.GetItemAtIndex(i);
                if (mDataMap.ContainsKey(data))
                {
                    mListItemsToCleanup.Remove(data);
                }
            }

            // setup all the items that have not been completed
            anyChanged = mListItemsToCleanup.Count > 0;
            // Each stale item is unbound and unlinked, then hidden and moved last, or kept active
            // at zero scale, according to m_InvalidDataBehavior, and finally returned to the free
            // pool.
            foreach (UIData data in mListItemsToCleanup)
            {
                UIListItem listItem = mDataMap[data];

                // clean up the list item
                listItem.ClearUIData();
                mDataMap.Remove(data);

                switch (m_InvalidDataBehavior)
                {
                    case InvalidDataBehavior.Collapse:
                        {
                            UIDataBindingHelpers.SetGameObjectActive(listItem.gameObject, false);
                            listItem.transform.SetAsLastSibling();
                            break;
                        }

                    case InvalidDataBehavior.LeaveBlank:
                        {
                            UIDataBindingHelpers.SetGameObjectActive(listItem.gameObject, true);
                            listItem.transform.localScale = Vector3.zero;
                            break;
                        }
                }

                mUnassignedListItems.Add(listItem);
            }

            // setup all the cells that need to track with the data, as long as there are cells left
            for (int i = 0; mFilteredDataProvider != null && i < mFilteredDataProvider.Count && mUnassignedListItems.Count > 0; ++i)
            {
                UIData data = mFilteredDataProvider.GetItemAtIndex(i);
                if (mDataMap.ContainsKey(data) == false)
                {
                    anyChanged = true;

                    // Free objects are taken from the front of the pool.
                    UIListItem listItem = mUnassignedListItems[0];
                    mUnassignedListItems.RemoveAt(0);

                    // save off this new link
                    mDataMap.Add(data, listItem);

                    // and then update as normal
                    listItem.SetUIData(data);
                    UIDataBindingHelpers.SetGameObjectActive(listItem.gameObject, true);
                    listItem.FireEvent(UIItemSetEvent.Get(listItem));
                    if (m_InvalidDataBehavior == InvalidDataBehavior.LeaveBlank)
                    {
                        // Undoes the zero scale that LeaveBlank applies to a released object.
                        listItem.transform.localScale = Vector3.one;
                    }
                }
            }

            return anyChanged;
        }

        /// <summary>
        /// Positional mode. Slot i shows the data at i plus the scroll offset. With a scroll bar,
        /// slots beyond one page are given null, so they act as invalid items. The return value
        /// reports whether any slot's binding changed.
        /// </summary>
        private bool RefreshDataWithoutLinks()
        {
            bool anyChanged = false;

            for (int i = 0; i < mListItems.Count; ++i)
            {
                UIListItem listItem = mListItems[i];

                if (listItem == null)
                {
                    continue; // Dont risk server crashes, we might not be ready yet...
                }

                int cursoredOffset = i + mScrollOffset;

                UIData dataToSet;
                if (m_ScrollBar != null && i >= mMaxScrollItemsVisible)
                {
                    dataToSet = null;
                }
                else
                {
                    dataToSet = mFilteredDataProvider.GetItemAtIndex(cursoredOffset);
                }

                // Rebinds only when the slot's current data differs, which avoids needless rebind
                // work.
                if (dataToSet != UIDataBinder.Instance.GetData(listItem))
                {
                    anyChanged = true;

                    listItem.SetUIData(dataToSet);
                }

                if (m_ItemClickBehavior == ItemClickBehavior.Select)
                {
                    listItem.Selected = (mSelectedIndex == cursoredOffset);
                }

                // An item counts as valid only when it exists and reports HasValue. Collapse hides
                // invalid slots, while LeaveBlank keeps them active at zero scale so the layout
                // keeps their space.
                bool dataIsValid = dataToSet != null && dataToSet.HasValue;
                switch (m_InvalidDataBehavior)
                {
                    case InvalidDataBehavior.Collapse:
                        {
                            UIDataBindingHelpers.SetGameObjectActive(listItem.gameObject, dataIsValid);

                            // work around for bug with Layout Groups remembering deactivated child scales
                            listItem.transform.localScale = Vector3.one;
                            break;
                        }

                    case InvalidDataBehavior.LeaveBlank:
                        {
                            UIDataBindingHelpers.SetGameObjectActive(listItem.gameObject, true);
                            listItem.transform.localScale = dataIsValid ? Vector3.one : Vector3.zero;
                            break;
                        }
                }

                // if we have a valid value, fire the item set message (allow state management to occur)
                if (dataIsValid == true)
                {
                    listItem.FireEvent(UIItemSetEvent.Get(listItem));
                }
            }

            return anyChanged;
        }

        /// <summary>
        /// Unbinds every slot and applies the invalid-data look to it. In linked mode, it also
        /// drops all links and returns every object to the free pool.
        /// </summary>
        private void CleanListItems()
        {
            if (m_MaintainDataObjectLinks)
            {
                mDataMap.Clear();
                mListItemsToCleanup.Clear();

                mUnassignedListItems.Clear();
                mUnassignedListItems.AddRange(mListItems);
            }


            for (int i = 0; i < mListItems.Count; ++i)
            {
                UIListItem listItem = mListItems[i];
                listItem.ClearUIData();
                switch (m_InvalidDataBehavior)
                {
                    case InvalidDataBehavior.Collapse:
                        {
                            UIDataBindingHelpers.SetGameObjectActive(listItem.gameObject, false);
                            listItem.transform.localScale = Vector3.one;
                            break;
                        }

                    case InvalidDataBehavior.LeaveBlank:
                        {
                            UIDataBindingHelpers.SetGameObjectActive(listItem.gameObject, true);
                            listItem.transform.localScale = Vector3.zero;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Uses Equals instead of reference identity, and scans the whole filtered view linearly.
        /// No match clears the selection to -1.
        /// </summary>
        public void SelectItemByData(UIData dataToSelect)
        {
            int index = -1;

            // find the index of the data item set
            for (int i = 0; mFilteredDataProvider != null && i < mFilteredDataProvider.Count; ++i)
            {
                UIData dataItr = mFilteredDataProvider.GetItemAtIndex(i);

                if (dataItr != null && dataItr.Equals(dataToSelect))
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                SelectedIndex = index;
            }
            else
            {
                SelectedIndex = -1;
            }
        }

        /// <summary>
        /// In select mode, the clicked slot becomes a data index by adding the scroll offset.
        /// Example: slot 2 at offset 6 selects index 8. The click event is raised in either mode,
        /// after the selection changes.
        /// </summary>
        public void OnListItemMouseDown(UIEvent uiEvent)
        {
            if (m_ItemClickBehavior == ItemClickBehavior.Select)
            {
                // Setting the highlight on the row/item
                UIListItem listItem = uiEvent.Owner as UIListItem;
                if (listItem.MouseDownState())
                {
                    SelectedIndex = mListItems.IndexOf(listItem) + mScrollOffset;
                }
            }

            // Fire off an event to allow click behaviors to be handled
            UIListItem pressedItem = uiEvent.Owner as UIListItem;
            if (pressedItem.MouseDownState())
            {
                FireEvent(UIItemClickEvent.Get(this, pressedItem));
            }
        }

        /// <summary>
        /// Selects 0 first, then the index parsed from the sender's UserData. Text that cannot be
        /// parsed leaves index 0 selected.
        /// </summary>
        public void SetSelectedIndex(UIEvent uiEvent)
        {
            int selectedIndex = 0;
            SelectedIndex = selectedIndex;
            if (int.TryParse(uiEvent.Owner.UserData, out selectedIndex))
            {
                SelectedIndex = selectedIndex;
            }
        }

        public void SetFilter(Func<UIData, bool> filter, bool forceUpdate)
        {
            // The selected object is saved before filtering and restored by object afterwards,
            // since filtering can shift its index or remove it.
            UIData currSelectedObj = SelectedObject;
            mFilteredDataProvider.SetFilter(filter, forceUpdate);
            SelectedObject = currSelectedObj;
            if ( OnResize != null )
            {
                OnResize();
            }
        }

        public void SetSort(Comparison<UIData> sortFunction, bool forceUpdate)
        {
            mFilteredDataProvider.SetSort(sortFunction, forceUpdate);
        }

        /// <summary>
        /// Counts how many cells fit along one axis of a GridLayoutGroup or
        /// AutoExpandGridLayoutGroup. A constraint fixed on that axis returns its count directly.
        /// Horizontal orientation measures heights, giving rows, and vertical orientation measures
        /// widths, giving columns.
        /// </summary>
        private int DetermineScrollSize(UIScrollBar.ScrollOrientation orientation)
        {
            GridLayoutGroup gridLayout = GetComponent<GridLayoutGroup>();
            AutoExpandGridLayoutGroup autoLayout = GetComponent<AutoExpandGridLayoutGroup>();
            float cellSizeAndSpacing = 0;
            float wrappingAxisPadding = 0;
            float wrappingAxisSize = 0;

            if (gridLayout != null)
            {
                RectTransform rect = gridLayout.GetComponent<RectTransform>();
                if (orientation == UIScrollBar.ScrollOrientation.Horizontal)
                {
                    if (gridLayout.constraint == GridLayoutGroup.Constraint.FixedRowCount)
                    {
                        return gridLayout.constraintCount;
                    }

                    cellSizeAndSpacing = gridLayout.cellSize.y + gridLayout.spacing.y;
                    wrappingAxisPadding = gridLayout.padding.bottom + gridLayout.padding.top;
                    // One spacing is added to the size because n cells need only n-1 gaps, so
                    // dividing by cell plus spacing comes out even.
                    wrappingAxisSize = rect.rect.height + gridLayout.spacing.y;
                }
                else if (orientation == UIScrollBar.ScrollOrientation.Vertical)
                {
                    if (gridLayout.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
                    {
                        return gridLayout.constraintCount;
                    }

                    cellSizeAndSpacing = gridLayout.cellSize.x + gridLayout.spacing.x;
                    wrappingAxisPadding = gridLayout.padding.right + gridLayout.padding.left;
                    wrappingAxisSize = rect.rect.width + gridLayout.spacing.x;
                }
            }
            else if (autoLayout != null)
            {
                RectTransform rect = autoLayout.GetComponent<RectTransform>();
                if (orientation == UIScrollBar.ScrollOrientation.Horizontal)
                {
                    if (autoLayout.constraint == AutoExpandGridLayoutGroup.Constraint.FixedRowCount)
                    {
                        return autoLayout.constraintCount;
                    }

                    cellSizeAndSpacing = autoLayout.cellSize.y + autoLayout.spacing.y;
                    wrappingAxisPadding = autoLayout.padding.bottom + autoLayout.padding.top;
                    wrappingAxisSize = rect.rect.height + autoLayout.spacing.y;
                }
                else if (orientation == UIScrollBar.ScrollOrientation.Vertical)
                {
                    if (autoLayout.constraint == AutoExpandGridLayoutGroup.Constraint.FixedColumnCount)
                    {
                        return autoLayout.constraintCount;
                    }

                    cellSizeAndSpacing = autoLayout.cellSize.x + autoLayout.spacing.x;
                    wrappingAxisPadding = autoLayout.padding.right + autoLayout.padding.left;
                    wrappingAxisSize = rect.rect.width + autoLayout.spacing.x;
                }
            }

            // determine how many per page
            return Mathf.FloorToInt((wrappingAxisSize - wrappingAxisPadding) / cellSizeAndSpacing);
        }

        // ReSharper disable once UnusedMember.Local
        protected void OnRectTransformDimensionsChange()
        {
            if (m_ScrollBar != null)
            {
                int horizontal = DetermineScrollSize(UIScrollBar.ScrollOrientation.Horizontal);
                int vertical = DetermineScrollSize(UIScrollBar.ScrollOrientation.Vertical);

                // Page size and stride are recomputed only when the visible count changes. A
                // refresh follows only when there is data to show.
                if (Math.Max(horizontal * vertical, 0) != mMaxScrollItemsVisible)
                {
                    mMaxScrollItemsVisible = horizontal * vertical;
                    mScrollItemStride = (m_ScrollBar.Orientation == UIScrollBar.ScrollOrientation.Horizontal) ? horizontal : vertical;

                    if (mFilteredDataProvider.IsValid)
                    {
                        RefreshData();
                    }
                }
            }
        }

        #region Scrolling
        private float ScrollItemCount()
        {
            // With no valid source, the count is reported as 1, so the scroll bar never sees an
            // empty list.
            return mFilteredDataProvider.IsValid ? mFilteredDataProvider.Count : 1;
        }

        private float ScrollItemStride()
        {
            return mScrollItemStride;
        }

        private float ScrollItemsPerPage()
        {
            // A page holds at most as many items as there are pool objects.
            return Mathf.Min(ScrollItemCount(), mListItems.Count);
        }

        private bool ScrollActiveCheck()
        {
            // Scrolling is enabled only when more items exist than the pool can show at once.
            return ScrollItemsPerPage() < ScrollItemCount();
        }

        /// <summary>
        /// Turns a normalized scroll bar value into a row-aligned item offset, and returns the
        /// normalized position actually reached so the bar can snap to it.
        /// </summary>
        private float Scroll(float value)
        {
            // account for row size when calculating range
            int lastGoodOffset = mScrollOffset;
            int totalCountMinusMatchingItemsRows = Mathf.Max((int)ScrollItemCount() - mMaxScrollItemsVisible, 0);

            if (mScrollItemStride == 0)
            {
                return 0.0f;
            }

            // update total count so it's a multiple of stride otherwise the remainder from the last row 
            // won't be reachable since it'll fail the range validation below
            if ((totalCountMinusMatchingItemsRows % mScrollItemStride) != 0)
            {
                totalCountMinusMatchingItemsRows = totalCountMinusMatchingItemsRows - (totalCountMinusMatchingItemsRows % mScrollItemStride) + mScrollItemStride;
            }

            // first we need to project where the slider was before the list changed
            int prefilterOffset = (mCurrentScrollValue < value) ? Mathf.CeilToInt(totalCountMinusMatchingItemsRows * value) : Mathf.FloorToInt(totalCountMinusMatchingItemsRows * value);
            // Stored for RefreshDataForFilterChange, which projects the old position onto a
            // changed item count.
            mCurrentScrollValue = value;
            int desiredMovementAmt;
            if (lastGoodOffset < prefilterOffset)
            {
                // Example: from offset 0 to 9 with stride 2 moves ceil(4.5) = 5 rows, which is 10
                // items.
                desiredMovementAmt = Mathf.CeilToInt((float)(prefilterOffset - lastGoodOffset) / mScrollItemStride) * mScrollItemStride;
            }
            else
            {
                desiredMovementAmt = Mathf.FloorToInt((float)(prefilterOffset - lastGoodOffset) / mScrollItemStride) * mScrollItemStride;
            }

            // clamp the stride to account for whole row movement
            int possibleOffset = lastGoodOffset + desiredMovementAmt;
            int clampedOffset;
            if (possibleOffset >= totalCountMinusMatchingItemsRows)
            {
                clampedOffset = totalCountMinusMatchingItemsRows;
            }
            else
            {
                possibleOffset = Mathf.Clamp(possibleOffset, 0, totalCountMinusMatchingItemsRows);
                clampedOffset = possibleOffset - (possibleOffset % mScrollItemStride);
            }

            // Rebinding happens only when the offset actually changes.
            if (clampedOffset != mScrollOffset)
            {
                mScrollOffset = clampedOffset;
                RefreshData();
            }

            if (totalCountMinusMatchingItemsRows > 0)
            {
                // Example: offset 10 out of a range of 18 returns about 0.556. When everything
                // fits on one page, 1 is returned.
                return mScrollOffset / (float)totalCountMinusMatchingItemsRows;
            }

            return 1.0f;
        }

        void IScrollHandler.OnScroll(PointerEventData eventData)
        {
            // Wheel input goes to the scroll bar if present, otherwise to the scroll view, and is
            // ignored when neither is set.
            if (m_ScrollBar != null)
            {
                m_ScrollBar.OnScroll(eventData);
            }
            else if (m_ScrollView != null)
            {
                m_ScrollView.OnScroll(eventData);
            }
        }
        #endregion
    }
}
