// Stand-in for Unity's UnityEngine.PropertyAttribute (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
		protected PropertyAttribute()
		{
		}

		public int order { get; set; }
	}
}
