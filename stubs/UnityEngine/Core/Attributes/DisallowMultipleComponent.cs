// Stand-in for Unity's UnityEngine.DisallowMultipleComponent (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	// Honoured by GameObject.AddComponent: a second component of the same class is refused.
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class DisallowMultipleComponent : Attribute
	{
	}
}
