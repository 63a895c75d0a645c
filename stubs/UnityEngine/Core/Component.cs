// Stand-in for Unity's UnityEngine.Component (the Unity host is not available here); written from this project's callers.
using System.Collections.Generic;

namespace UnityEngine
{
	// Anything attached to a GameObject. Every component receives the messages Unity sends by name (see Engine); a component
	// that is not a Behaviour counts as always enabled.
	public class Component : Object
	{
		internal GameObject m_GameObject;

		// Message bookkeeping (see Engine).
		internal bool Awoken;
		internal bool Started;
		internal bool EnableSent;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		internal virtual bool IsEnabledFlag
		{
			get { return true; }
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return m_GameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>(false);
		}

		public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
		{
			m_GameObject.GetComponentsInParent(includeInactive, results);
		}
	}
}
