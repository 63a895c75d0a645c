namespace Carbon.Core.Collections.Extensions
{
	public static class ArrayExtensions
	{
		/// <summary>
		/// True when the array is null or has no elements.
		/// </summary>
		public static bool IsNullOrEmpty<T>(this T[] array)
		{
			return array == null || array.Length == 0;
		}
	}
}
