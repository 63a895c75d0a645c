namespace Carbon.Core.Collections
{
	/// <summary>
	/// One shared empty <see cref="Collection{T}"/> per element type.
	/// </summary>
	public static class EmptyCollection<T>
	{
		public static readonly Collection<T> Empty = new Collection<T>(0);
	}
}
