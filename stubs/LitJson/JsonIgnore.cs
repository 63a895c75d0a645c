// Replacement for LitJson's LitJson.JsonIgnore (LitJson is not served by the package registry); written from this project's callers.
using System;

namespace LitJson
{
	/// <summary>
	/// Marks a field or property that JSON mapping leaves alone. <see cref="Usage"/> says in which direction:
	/// <see cref="ToJson"/>, <see cref="FromJson"/> or both (<c>ToJson | FromJson</c>).
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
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
