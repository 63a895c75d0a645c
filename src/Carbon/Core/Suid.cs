using System;

namespace Carbon.Core
{
	/// <summary>
	/// A unique id; its string form is 32 hex digits.
	/// </summary>
	public struct Suid
	{
		private readonly Guid mValue;

		private Suid(Guid value)
		{
			mValue = value;
		}

		public static Suid NewSuid()
		{
			return new Suid(Guid.NewGuid());
		}

		public override string ToString()
		{
			return mValue.ToString("N");
		}
	}
}
