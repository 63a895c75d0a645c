// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0> (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// An event with one argument whose listeners are added at run time (the stand-in keeps no persistent,
	/// Inspector-made listeners). Listeners are not serialized: a cloned component starts with none, as in Unity.
	/// </summary>
	[Serializable]
	public class UnityEvent<T0>
	{
		[NonSerialized]
		private List<UnityAction<T0>> m_Calls;

		public UnityEvent()
		{
		}

		private List<UnityAction<T0>> Calls
		{
			get { return m_Calls ?? (m_Calls = new List<UnityAction<T0>>()); }
		}

		public void AddListener(UnityAction<T0> call)
		{
			if (call == null)
			{
				throw new ArgumentNullException("call");
			}
			Calls.Add(call);
		}

		/// <summary>Removes every registration of this listener (same target and method).</summary>
		public void RemoveListener(UnityAction<T0> call)
		{
			if (call == null || m_Calls == null)
			{
				return;
			}
			m_Calls.RemoveAll(existing => existing.Equals(call));
		}

		public void RemoveAllListeners()
		{
			if (m_Calls != null)
			{
				m_Calls.Clear();
			}
		}

		/// <summary>Calls the listeners in the order they were added; listeners added or removed during the call take effect next time.</summary>
		public void Invoke(T0 arg0)
		{
			if (m_Calls == null || m_Calls.Count == 0)
			{
				return;
			}
			UnityAction<T0>[] snapshot = m_Calls.ToArray();
			for (int i = 0; i < snapshot.Length; i++)
			{
				snapshot[i](arg0);
			}
		}

		/// <summary>Stand-in only: the number of listeners currently registered.</summary>
		public int ListenerCount
		{
			get { return m_Calls == null ? 0 : m_Calls.Count; }
		}
	}
}
