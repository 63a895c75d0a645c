using System.Collections.Generic;

namespace Carbon.Core.Collections
{
	/// <summary>
	/// A hash set that keeps insertion order and may be changed while it is being enumerated: an enumeration walks
	/// the items as they were when it started, so handlers invoked from a foreach can add or remove themselves.
	/// </summary>
	public class SELRENEXHashSet<T>
	{
		private readonly HashSet<T> mLookup;
		private readonly List<T> mItems;
		private T[] mSnapshot;

		public SELRENEXHashSet(int capacity)
		{
			mLookup = new HashSet<T>(capacity);
			mItems = new List<T>(capacity);
		}

		public bool Add(T item)
		{
			if (!mLookup.Add(item))
			{
				return false;
			}
			mItems.Add(item);
			mSnapshot = null;
			return true;
		}

		public bool Remove(T item)
		{
			if (!mLookup.Remove(item))
			{
				return false;
			}
			mItems.Remove(item);
			mSnapshot = null;
			return true;
		}

		public bool Contains(T item)
		{
			return mLookup.Contains(item);
		}

		public IEnumerator<T> GetEnumerator()
		{
			if (mSnapshot == null)
			{
				mSnapshot = mItems.ToArray();
			}
			return ((IEnumerable<T>)mSnapshot).GetEnumerator();
		}
	}
}
