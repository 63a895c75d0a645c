using System.Collections.Generic;

namespace Carbon.Core
{
	/// <summary>
	/// Equality comparer for enum keys that compares and hashes the values without boxing them.
	/// </summary>
	public sealed class EnumComparer<T> : IEqualityComparer<T> where T : struct
	{
		public static readonly EnumComparer<T> Default = new EnumComparer<T>();

		private static readonly EqualityComparer<T> sValueComparer = EqualityComparer<T>.Default;

		private EnumComparer()
		{
		}

		public bool Equals(T x, T y)
		{
			return sValueComparer.Equals(x, y);
		}

		public int GetHashCode(T obj)
		{
			return sValueComparer.GetHashCode(obj);
		}
	}
}
