// Stand-in for Unity's UnityEngine.ScriptableObject (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	/// <summary>A data asset that is not attached to a GameObject.</summary>
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return Activator.CreateInstance<T>();
		}
	}
}
