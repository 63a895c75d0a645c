using System;
using System.Collections.Generic;

namespace Carbon.Core.Pooling
{
	/// <summary>
	/// A last-in-first-out pool: Reserve() hands back the most recently released item, and creates a new one (with the
	/// factory, or the parameterless constructor when there is none) when no released item is waiting.
	/// </summary>
	public class StackPool<T> where T : class, new()
	{
		private readonly Stack<T> mFree;
		private readonly Func<T> mFactory;

		public StackPool(int initialSize, int growSize, Func<T> factory, bool allowGrowth)
		{
			mFree = new Stack<T>(initialSize);
			mFactory = factory;
		}

		public T Reserve()
		{
			if (mFree.Count > 0)
			{
				return mFree.Pop();
			}
			return mFactory != null ? mFactory() : new T();
		}

		public void Release(T item)
		{
			mFree.Push(item);
		}
	}
}
