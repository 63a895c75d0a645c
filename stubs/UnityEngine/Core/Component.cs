// Stand-in for Unity's UnityEngine.Component (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Anything attached to a GameObject. Every component except the Transform receives the messages Unity sends by name
	// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnTransformParentChanged, OnRectTransformDimensionsChange);
	// a component that is not a Behaviour counts as always enabled.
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
			get { return m_GameObject != null ? m_GameObject.transform : null; }
		}

		public string tag
		{
			get { return m_GameObject != null ? m_GameObject.tag : "Untagged"; }
			set { if (m_GameObject != null) { m_GameObject.tag = value; } }
		}

		internal virtual bool IsEnabledFlag
		{
			get { return true; }
		}

		internal override string GetNameCore()
		{
			return m_GameObject != null ? m_GameObject.name : base.GetNameCore();
		}

		internal override void SetNameCore(string value)
		{
			if (m_GameObject != null)
			{
				m_GameObject.name = value;
			}
			else
			{
				base.SetNameCore(value);
			}
		}

		private GameObject Owner
		{
			get
			{
				if (m_GameObject == null)
				{
					throw new InvalidOperationException("The component " + GetType().Name + " is not attached to a GameObject (or has been destroyed).");
				}
				return m_GameObject;
			}
		}

		public T GetComponent<T>()
		{
			return Owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return Owner.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return Owner.GetComponent(type);
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = Owner.GetComponent<T>();
			return component != null;
		}

		public T[] GetComponents<T>()
		{
			return Owner.GetComponents<T>();
		}

		public void GetComponents<T>(List<T> results)
		{
			Owner.GetComponents(results);
		}

		public T GetComponentInChildren<T>()
		{
			return Owner.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return Owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Owner.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Owner.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			Owner.GetComponentsInChildren(includeInactive, results);
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			Owner.GetComponentsInChildren(false, results);
		}

		public T GetComponentInParent<T>()
		{
			return Owner.GetComponentInParent<T>();
		}

		public T GetComponentInParent<T>(bool includeInactive)
		{
			return Owner.GetComponentInParent<T>(includeInactive);
		}

		public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
		{
			Owner.GetComponentsInParent(includeInactive, results);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			return Owner.GetComponentsInParent<T>(includeInactive);
		}

		public bool CompareTag(string tag)
		{
			return m_GameObject != null && m_GameObject.CompareTag(tag);
		}
	}
}
