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
		private const int kInitialBuilderCapacity = 64;
		private const int kMaxPooledBuilderCapacity = 4096;
		private const int kMaxPooledBuilders = 32;

		private static readonly object sLock = new object();
		private static readonly Stack<StringBuilder> sFree = new Stack<StringBuilder>(kMaxPooledBuilders);
		private static readonly HashSet<StringBuilder> sFreeSet = new HashSet<StringBuilder>(ReferenceEqualityComparer.Instance);

		public static TempStringBuilder Reserve()
		{
			StringBuilder builder = null;
			lock (sLock)
			{
				if (sFree.Count > 0)
				{
					builder = sFree.Pop();
					sFreeSet.Remove(builder);
				}
			}
			return new TempStringBuilder(builder ?? new StringBuilder(kInitialBuilderCapacity));
		}

		internal static void Release(StringBuilder builder)
		{
			if (builder == null)
			{
				return;
			}

			lock (sLock)
			{
				// A builder given back twice (e.g. through a copied TempStringBuilder) must not be handed out twice
				if (sFreeSet.Contains(builder))
				{
					return;
				}

				builder.Clear();
				if (builder.Capacity > kMaxPooledBuilderCapacity || sFree.Count >= kMaxPooledBuilders)
				{
					return;
				}

				sFree.Push(builder);
				sFreeSet.Add(builder);
			}
		}
	}
}
