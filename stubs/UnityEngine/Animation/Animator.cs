// Stand-in for Unity's UnityEngine.Animator (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Animator parameters without a state machine: any parameter can be set (by name or by its
	/// <see cref="StringToHash"/> id) and read back; a parameter never set reads as false/0. The stand-in does not
	/// advance by itself: <see cref="Update"/> runs only when called, and counts the calls.
	/// </summary>
	public class Animator : Behaviour
	{
		// Run-time state: not serialized, so a clone starts without it (as a new Animator does).
		[NonSerialized]
		private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		[NonSerialized]
		private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		[NonSerialized]
		private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
		[NonSerialized]
		private readonly Dictionary<int, bool> m_Triggers = new Dictionary<int, bool>();

		/// <summary>The controller asset (the stand-in runs none of it).</summary>
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		/// <summary>
		/// The id of a parameter name: the same name gives the same id in every run (a 32-bit FNV-1a hash of the
		/// name's UTF-8 bytes; unlike string.GetHashCode, which .NET randomises per process).
		/// </summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint hash = 2166136261u;
				if (name != null)
				{
					byte[] bytes = Encoding.UTF8.GetBytes(name);
					for (int i = 0; i < bytes.Length; i++)
					{
						hash ^= bytes[i];
						hash *= 16777619u;
					}
				}
				return (int)hash;
			}
		}

		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { m_Bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id)
		{
			bool value;
			return m_Bools.TryGetValue(id, out value) && value;
		}

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { m_Floats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id)
		{
			float value;
			return m_Floats.TryGetValue(id, out value) ? value : 0f;
		}

		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { m_Ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id)
		{
			int value;
			return m_Ints.TryGetValue(id, out value) ? value : 0;
		}

		/// <summary>Sets a trigger; it stays set until <see cref="ResetTrigger(int)"/> (the stand-in has no transitions to consume it).</summary>
		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { m_Triggers[id] = true; }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { m_Triggers[id] = false; }

		/// <summary>Stand-in only: whether the trigger is set.</summary>
		public bool IsTriggerSet(string name) { return IsTriggerSet(StringToHash(name)); }
		public bool IsTriggerSet(int id)
		{
			bool value;
			return m_Triggers.TryGetValue(id, out value) && value;
		}

		/// <summary>Evaluates the animator by <paramref name="deltaTime"/> seconds (the stand-in records the call).</summary>
		public void Update(float deltaTime)
		{
			UpdateCount++;
			LastUpdateDeltaTime = deltaTime;
		}

		/// <summary>Stand-in only: how many times <see cref="Update"/> has been called.</summary>
		[field: NonSerialized]
		public int UpdateCount { get; private set; }

		/// <summary>Stand-in only: the deltaTime of the last <see cref="Update"/> call (0 before any).</summary>
		[field: NonSerialized]
		public float LastUpdateDeltaTime { get; private set; }
	}
}
