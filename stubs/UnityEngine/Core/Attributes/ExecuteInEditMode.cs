// Stand-in for Unity's UnityEngine.ExecuteInEditMode (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
