using System;

namespace Carbon.Core
{
	/// <summary>
	/// Per-enum cached information.
	/// </summary>
	public static class EnumHelper
	{
		public static class Get<T> where T : struct
		{
			/// <summary>
			/// Number of named values of the enum (0 when T is not an enum).
			/// </summary>
			public static readonly int kCount = typeof(T).IsEnum ? Enum.GetNames(typeof(T)).Length : 0;

			public static Enum ToEnum(T value)
			{
				return (Enum)(object)value;
			}
		}
	}
}
