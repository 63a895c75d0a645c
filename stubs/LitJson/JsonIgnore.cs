// Replacement for LitJson's LitJson.JsonIgnore (LitJson is not served by the package registry); written from this project's callers.
using System;

namespace LitJson
{
	/// <summary>
	/// Marks a field or property that JSON mapping leaves alone, in the directions <see cref="Usage"/> names.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class JsonIgnore : Attribute
	{
		public const int ToJson = 1;
		public const int FromJson = 2;

		public JsonIgnore(int usage)
		{
			Usage = usage;
		}

		public int Usage { get; }
	}
}
