// Stand-in for Unity's UnityEngine.HideInInspector (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	public sealed class HideInInspector : Attribute
	{
	}
}
