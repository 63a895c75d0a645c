using System;

namespace Carbon.Core.Collections
{
	/// <summary>
	/// One shared zero-length array per element type.
	/// </summary>
	public static class EmptyArray<T>
	{
		public static readonly T[] Empty = Array.Empty<T>();
	}
}
