using System;
using System.Collections.Generic;

namespace Carbon.Core.Pooling
{
	/// <summary>
	/// A last-in-first-out pool. Reserve() hands back the most recently released item, and creates a new one (with the
	/// factory, or the parameterless constructor when there is none) when no released item is waiting. Up to
	/// <c>initialSize</c> items may be created; after that the pool grows by <c>growSize</c> at a time when growth is
	/// allowed, and Reserve() throws when it is not.
	/// </summary>
	public class StackPool<T> where T : class, new()
	{
		private readonly Stack<T> mFree;
		private readonly HashSet<T> mFreeSet;
		private readonly Func<T> mFactory;
		private readonly int mGrowSize;
		private readonly bool mAllowGrowth;
		private int mCapacity;
		private int mCreatedCount;

		public StackPool(int initialSize, int growSize, Func<T> factory, bool allowGrowth)
		{
			if (initialSize < 0)
			{
				throw new ArgumentOutOfRangeException("initialSize");
			}
			if (growSize < 0)
			{
				throw new ArgumentOutOfRangeException("growSize");
			}

			mCapacity = initialSize;
			mGrowSize = growSize > 0 ? growSize : 1;
			mFactory = factory;
			mAllowGrowth = allowGrowth;
			mFree = new Stack<T>(initialSize);
			mFreeSet = new HashSet<T>(ReferenceEqualityComparer.Instance);
		}

		public T Reserve()
		{
			if (mFree.Count > 0)
			{
				T item = mFree.Pop();
				mFreeSet.Remove(item);
				return item;
			}

			if (mCreatedCount >= mCapacity)
			{
				if (!mAllowGrowth)
				{
					throw new InvalidOperationException(String.Format("StackPool<{0}> is exhausted ({1} items) and may not grow", typeof(T).Name, mCapacity));
				}
				mCapacity += mGrowSize;
			}

			T created = mFactory != null ? mFactory() : new T();
			++mCreatedCount;
			return created;
		}

		public void Release(T item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			// Releasing an item twice must not let two callers reserve it
			if (!mFreeSet.Add(item))
			{
				return;
			}
			mFree.Push(item);
		}
	}
}
