// Stand-in for Unity's UnityEngine.RequireComponent (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	// Honoured by GameObject.AddComponent: the required component is added first when missing.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
