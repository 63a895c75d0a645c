using System.Collections.Generic;
using System.Text;

namespace Carbon.Core
{
	/// <summary>
	/// A pool of StringBuilders for short-lived string assembly. Reserve() hands out a cleared builder wrapped in a
	/// <see cref="TempStringBuilder"/>; disposing that wrapper gives the builder back.
	/// </summary>
	public static class StringBuilderPool
	{
		private static readonly Stack<StringBuilder> sFree = new Stack<StringBuilder>();

		public static TempStringBuilder Reserve()
		{
			return new TempStringBuilder(sFree.Count > 0 ? sFree.Pop() : new StringBuilder());
		}

		internal static void Release(StringBuilder builder)
		{
			builder.Clear();
			sFree.Push(builder);
		}
	}
}
