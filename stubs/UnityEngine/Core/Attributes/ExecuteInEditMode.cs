// Stand-in for Unity's UnityEngine.ExecuteInEditMode (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	// There is no edit mode in the stand-in; kept as a marker.
	[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
