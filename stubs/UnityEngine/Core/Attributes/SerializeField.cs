// Stand-in for Unity's UnityEngine.SerializeField (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	// Marks a non-public field as serialized (read by AddComponent's field initialisation and by Object.Instantiate).
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public sealed class SerializeField : Attribute
	{
	}
}
