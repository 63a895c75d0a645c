using System;
using System.Collections;
using System.Collections.Generic;

namespace Carbon.Core.Collections
{
	/// <summary>
	/// The engine's list type. Its members are plain (non-virtual), so a derived collection may redeclare the indexer,
	/// Insert, RemoveAt, Add, Clear and Remove and map its own IList&lt;T&gt; onto them.
	/// </summary>
	public class Collection<T> : IList<T>
	{
		/// <summary>
		/// Adapts a Comparison&lt;T&gt; delegate to IComparer&lt;T&gt;.
		/// </summary>
		public class ComparisonComparer : IComparer<T>
		{
			private readonly Comparison<T> mComparison;

			public ComparisonComparer(Comparison<T> comparison)
			{
				mComparison = comparison;
			}

			public int Compare(T x, T y)
			{
				return mComparison(x, y);
			}
		}

		private readonly List<T> mItems;

		public Collection()
		{
			mItems = new List<T>();
		}

		public Collection(int capacity)
		{
			mItems = new List<T>(capacity);
		}

		public Collection(IEnumerable<T> items)
		{
			mItems = new List<T>(items);
		}

		public int Count
		{
			get { return mItems.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public T this[int index]
		{
			get { return mItems[index]; }
			set { mItems[index] = value; }
		}

		public void Add(T item)
		{
			mItems.Add(item);
		}

		public void AddRange(IEnumerable<T> items)
		{
			mItems.AddRange(items);
		}

		public void Insert(int index, T item)
		{
			mItems.Insert(index, item);
		}

		public void InsertRange(int index, IEnumerable<T> items)
		{
			mItems.InsertRange(index, items);
		}

		public bool Remove(T item)
		{
			return mItems.Remove(item);
		}

		public void RemoveAt(int index)
		{
			mItems.RemoveAt(index);
		}

		public void Clear()
		{
			mItems.Clear();
		}

		public bool Contains(T item)
		{
			return mItems.Contains(item);
		}

		public int IndexOf(T item)
		{
			return mItems.IndexOf(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			mItems.CopyTo(array, arrayIndex);
		}

		public void Sort()
		{
			mItems.Sort();
		}

		/// <summary>
		/// Sorts the <paramref name="count"/> items starting at <paramref name="index"/> with <paramref name="comparer"/>
		/// (the default comparer of T when null).
		/// </summary>
		public void Sort(IComparer<T> comparer, int index, int count)
		{
			mItems.Sort(index, count, comparer);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return mItems.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mItems.GetEnumerator();
		}

	}
}
