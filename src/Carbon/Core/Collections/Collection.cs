using System;
using System.Collections;
using System.Collections.Generic;

namespace Carbon.Core.Collections
{
	/// <summary>
	/// The engine's list type. Its members are plain (non-virtual), so a derived collection may redeclare the indexer,
	/// Insert, RemoveAt, Add, Clear and Remove and map its own IList&lt;T&gt; onto them; the members it leaves alone
	/// (Count, IsReadOnly, Contains, CopyTo, IndexOf, GetEnumerator) are taken from here.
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
				if (comparison == null)
				{
					throw new ArgumentNullException("comparison");
				}
				mComparison = comparison;
			}

			public int Compare(T x, T y)
			{
				return mComparison(x, y);
			}
		}

		private readonly List<T> mItems;
		private readonly bool mIsReadOnly;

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
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}
			mItems = new List<T>(items);
		}

		internal Collection(IEnumerable<T> items, bool isReadOnly) : this(items)
		{
			mIsReadOnly = isReadOnly;
		}

		public int Count
		{
			get { return mItems.Count; }
		}

		public bool IsReadOnly
		{
			get { return mIsReadOnly; }
		}

		public T this[int index]
		{
			get { return mItems[index]; }
			set
			{
				CheckWritable();
				mItems[index] = value;
			}
		}

		public void Add(T item)
		{
			CheckWritable();
			mItems.Add(item);
		}

		public void AddRange(IEnumerable<T> items)
		{
			CheckWritable();
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}
			mItems.AddRange(items);
		}

		public void Insert(int index, T item)
		{
			CheckWritable();
			mItems.Insert(index, item);
		}

		public void InsertRange(int index, IEnumerable<T> items)
		{
			CheckWritable();
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}
			mItems.InsertRange(index, items);
		}

		public bool Remove(T item)
		{
			CheckWritable();
			return mItems.Remove(item);
		}

		public void RemoveAt(int index)
		{
			CheckWritable();
			mItems.RemoveAt(index);
		}

		public void Clear()
		{
			CheckWritable();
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

		/// <summary>
		/// Sorts the whole collection with the default comparer of T.
		/// </summary>
		public void Sort()
		{
			CheckWritable();
			mItems.Sort();
		}

		/// <summary>
		/// Sorts the <paramref name="count"/> items starting at <paramref name="index"/> with <paramref name="comparer"/>
		/// (the default comparer of T when null).
		/// </summary>
		public void Sort(IComparer<T> comparer, int index, int count)
		{
			CheckWritable();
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

		private void CheckWritable()
		{
			if (mIsReadOnly)
			{
				throw new NotSupportedException("The collection is read-only");
			}
		}
	}
}
