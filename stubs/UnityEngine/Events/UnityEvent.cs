// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0> (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	// Run-time listeners only (none made in the Inspector); not serialized, so a cloned component starts with none.
	[Serializable]
	public class UnityEvent<T0>
	{
		[NonSerialized]
		private readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			m_Calls.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			m_Calls.Remove(call);
		}

		// Listeners added or removed during the call take effect next time.
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in m_Calls.ToArray())
			{
				call(arg0);
			}
		}
	}
}
