// Stand-in for Unity's UnityEngine.PropertyAttribute (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	public abstract class PropertyAttribute : Attribute
	{
	}
}
