/*
 * Keeps a fixed-capacity array of stored items that mirrors a source collection and exposes
 * bindable count flags. Setup allocates the array and lets InitializeInternal fill each slot.
 * Refresh copies up to Capacity source values through the subclass's AssignInternal and clears the
 * slots past the new count. When anything changed, it calls every registered OnChange handler and
 * then OnUpdate, which pushes Length, IsEmpty, ContainsOne and ContainsMany. Setup must run,
 * directly or through the capacity constructor, before Refresh, Capacity or the indexer, because
 * mItems stays null until then.
 */
using Carbon.Core;
using Carbon.Core.Collections;
using Carbon.Core.Unity;
using System;
using System.Collections.Generic;

namespace Carbon.UI.Unity
{
	[DataModelObject]
	public abstract class UIDataProviderBase<TSourceValue, TStoredValue> : UIData, IUIDataProvider<TSourceValue> where TStoredValue : class, new()
	{
		private const int kExpectedUpdaters = 5;

		[DataBindable] public UIInt  Length;
		[DataBindable] public UIBool IsEmpty;
		[DataBindable] public UIBool ContainsOne;
		[DataBindable] public UIBool ContainsMany;

		TStoredValue[] mItems;
		int            mCount;

		/// <summary>
		/// Handlers registered through the explicit OnChange event. Because this is a set, adding
		/// the same delegate twice keeps one entry, which is invoked once per change.
		/// </summary>
		readonly HashSet<DataProviderUpdateDelegate> mProviderUpdaters = new HashSet<DataProviderUpdateDelegate>(kExpectedUpdaters);

		public UIDataProviderBase()
		{
		}

		public UIDataProviderBase(int capacity)
		{
			Setup(capacity);
		}

		event DataProviderUpdateDelegate IUIDataProvider.OnChange
		{
			add { mProviderUpdaters.Add(value); }
			remove { mProviderUpdaters.Remove(value); }
		}

		/// <summary>
		/// Replaces any earlier array with capacity fresh slots. mCount is not touched here.
		/// </summary>
		protected void Setup(int capacity)
		{
			mItems = new TStoredValue[capacity];

			for (int i = 0; i < capacity; ++i)
			{
				InitializeInternal(ref mItems[i]);
			}
		}

		public int Count => mCount;

		public int Capacity => mItems.Length;

		public override bool HasValue => true;

		protected abstract bool AssignInternal(ref TStoredValue item, TSourceValue value);
		protected abstract void ClearInternal(ref TStoredValue item);

		public abstract UIData GetItemAtIndex(int i);

		public abstract int GetIndexOfValue(UIData valueHolder);

		/// <summary>
		/// Any index outside 0..Count-1 yields null instead of throwing, even when the slot exists
		/// below Capacity.
		/// </summary>
		public TStoredValue this[int i]
		{
			get
			{
				if ((i < 0) || (i >= mCount))
				{
					return default;
				}
				return mItems[i];
			}
		}

		public virtual void Refresh(Collection<TSourceValue> source)
		{
			if (RefreshInternal(source))
			{
				OnChangeInternal();
			}
		}

		/// <summary>
		/// Returns true if any AssignInternal reported a change or the count changed. Example: with
		/// capacity 4 and mCount 3, a source of 6 gives count 4; slots 0-3 are assigned and the
		/// result is dirty since 4 != 3. A later source of 1 assigns slot 0, clears slots 1-3 and
		/// sets mCount to 1.
		/// </summary>
		protected bool RefreshInternal(Collection<TSourceValue> source)
		{
			var count = Math.Min(source.Count, mItems.Length);
			var dirty = false;

			for (int i = 0; i < count; i++)
			{
				if (AssignInternal(ref mItems[i], source[i]))
				{
					dirty = true;
				}
			}

			dirty |= count != mCount;

			// Slots that drop out of the live range are cleared, skipping null ones, but they stay
			// in the array for reuse.
			for (int i = count; i < mCount; i++)
			{
				if (mItems[i] != null)
				{
					ClearInternal(ref mItems[i]);
				}
			}

			mCount = count;

			return dirty;
		}

		protected virtual void InitializeInternal(ref TStoredValue item)
		{
			item = default;
		}

		public virtual int GetIndexOfItem(UIData item)
		{
			for (int count = Count, n = 0; n < count; ++n)
			{
				if (GetItemAtIndex(n) == item)
				{
					return n;
				}
			}

			return -1;
		}

		protected override UIDataProfileSampleNames ProfileSampleNames => UIDataProfileSampleNameProvider<UIDataProviderBase<TSourceValue, TStoredValue>>.SampleNames;

		protected override void OnUpdate()
		{
			Length.Value = mCount;
			IsEmpty.Value = mCount == 0;
			ContainsOne.Value = mCount == 1;
			ContainsMany.Value = mCount > 1;
		}

		/// <summary>
		/// Subscribers run before OnUpdate, so they see the new Count while Length and the bool
		/// fields still hold the previous values.
		/// </summary>
		protected void OnChangeInternal()
		{
			foreach (var providerUpdater in mProviderUpdaters)
			{
				providerUpdater();
			}

			OnUpdate();
		}

		public virtual void ForceDirty()
		{
			OnChangeInternal();
		}

		/// <summary>
		/// Goes through the virtual Refresh with an empty collection. In the base version every
		/// live slot is cleared, and notification fires only if Count was nonzero.
		/// </summary>
		public void Clear()
		{
			Refresh(EmptyCollection<TSourceValue>.Empty);
		}
	}
}
