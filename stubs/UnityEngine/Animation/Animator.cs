// Stand-in for Unity's UnityEngine.Animator (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Parameters without a state machine: any parameter can be set by its StringToHash id and read back by name;
	// one never set reads as false/0. Update only counts its calls.
	public class Animator : Behaviour
	{
		// Not serialized, so a clone starts without them (as a new Animator does).
		[NonSerialized]
		private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();

		public static int StringToHash(string name)
		{
			return name.GetHashCode();
		}

		public void SetBool(int id, bool value) { m_Parameters[id] = value; }
		public void SetFloat(int id, float value) { m_Parameters[id] = value; }
		public void SetInteger(int id, int value) { m_Parameters[id] = value; }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public bool GetBool(string name) { return Get<bool>(name); }
		public float GetFloat(string name) { return Get<float>(name); }
		public int GetInteger(string name) { return Get<int>(name); }

		public void Update(float deltaTime)
		{
			UpdateCount++;
		}

		// Stand-in only: how many times Update has been called.
		[field: NonSerialized]
		public int UpdateCount { get; private set; }

		private T Get<T>(string name)
		{
			object value;
			return m_Parameters.TryGetValue(StringToHash(name), out value) ? (T)value : default(T);
		}
	}
}
