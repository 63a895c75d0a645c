using System;

namespace Carbon.Core
{
	/// <summary>
	/// An interned-style identifier: compares by value, hashes once, and gives back the string it was made from.
	/// The empty name (null or "") equals <see cref="Empty"/> and hashes to 0; every other name hashes to a non-zero value.
	/// </summary>
	public struct Name : IEquatable<Name>
	{
		public static readonly Name Empty = default(Name);

		private readonly string mValue;
		private readonly int mHash;

		public Name(string value)
		{
			if (String.IsNullOrEmpty(value))
			{
				mValue = null;
				mHash = 0;
			}
			else
			{
				mValue = value;
				int hash = StringComparer.Ordinal.GetHashCode(value);
				mHash = hash != 0 ? hash : 1;
			}
		}

		public bool Equals(Name other)
		{
			return mHash == other.mHash && String.Equals(mValue, other.mValue, StringComparison.Ordinal);
		}

		public override bool Equals(object obj)
		{
			return obj is Name && Equals((Name)obj);
		}

		public override int GetHashCode()
		{
			return mHash;
		}

		public override string ToString()
		{
			return mValue ?? String.Empty;
		}

		public static bool operator ==(Name a, Name b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(Name a, Name b)
		{
			return !a.Equals(b);
		}
	}
}
