using System;
using System.Text;

namespace Carbon.Core
{
	/// <summary>
	/// A StringBuilder borrowed from <see cref="StringBuilderPool"/>; Dispose gives it back to the pool.
	/// </summary>
	public struct TempStringBuilder : IDisposable
	{
		private readonly StringBuilder mValue;

		internal TempStringBuilder(StringBuilder value)
		{
			mValue = value;
		}

		public StringBuilder Value
		{
			get { return mValue; }
		}

		public void Dispose()
		{
			StringBuilderPool.Release(mValue);
		}
	}
}
