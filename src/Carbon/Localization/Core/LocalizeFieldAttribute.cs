using System;

namespace Carbon.Localization.Core
{
	/// <summary>
	/// Marks a string field whose value is a localisation id (the localisation tools collect these fields).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public sealed class LocalizeFieldAttribute : Attribute
	{
	}
}
