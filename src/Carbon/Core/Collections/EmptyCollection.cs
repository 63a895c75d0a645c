namespace Carbon.Core.Collections
{
	/// <summary>
	/// One shared empty, read-only <see cref="Collection{T}"/> per element type.
	/// </summary>
	public static class EmptyCollection<T>
	{
		public static readonly Collection<T> Empty = new Collection<T>(EmptyArray<T>.Empty, true);
	}
}
