// Stand-in for Unity's UnityEngine.GameObject (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A node of the scene: a Transform (or RectTransform) plus components. New GameObjects are active scene roots.
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal readonly Transform m_Transform;
		internal bool m_ActiveSelf;

		// Set while DestroyImmediate / the end-of-frame destroy runs on this object: it no longer counts as active.
		internal bool BeingDestroyed;

		public GameObject()
			: this("New Game Object")
		{
		}

		public GameObject(string name)
			: this(name, false, true)
		{
		}

		// A RectTransform is used when typeof(RectTransform) is among the types; the other types are added in order.
		public GameObject(string name, params Type[] components)
			: this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, true)
		{
			foreach (Type type in components)
			{
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool rectTransform, bool activeSelf)
		{
			this.name = name;
			m_ActiveSelf = activeSelf;
			m_Transform = (Transform)Attach(rectTransform ? typeof(RectTransform) : typeof(Transform));
			Engine.Roots.Add(m_Transform);
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		/// <summary>
		/// Any int is kept; Unity accepts only 0 to 31 and logs an error otherwise.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		// True when this object and all its parents are active (and it is not being destroyed).
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					GameObject go = t.m_GameObject;
					if (!go.m_ActiveSelf || go.BeingDestroyed || go.IsDestroyed)
					{
						return false;
					}
				}
				return true;
			}
		}

		// Sends Awake (first time) / OnEnable, or OnDisable, through the part of the hierarchy whose activeInHierarchy changes.
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			Engine.OnActiveInHierarchyChanged(this, wasActive);
		}

		public T AddComponent<T>()
		{
			return (T)(object)AddComponent(typeof(T));
		}

		// The Transform kinds give the existing Transform. Otherwise adds the [RequireComponent] types first, creates the
		// component (its constructor runs), initialises its serialized fields as Unity's serializer does, then sends
		// Awake/OnEnable if this GameObject is active in the hierarchy.
		private Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return m_Transform;
			}
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				// Only the first required type is added; Unity's RequireComponent can name up to
				// three and adds them all.
				Type required = require.m_Type0;
				if (!m_Components.Exists(c => required.IsInstanceOfType(c)))
				{
					AddComponent(required);
				}
			}
			Component component = Attach(type);
			SerializedFields.InitializeNew(component);
			Engine.Wake(component);
			return component;
		}

		// Creates a component of the type on this GameObject; nothing is sent to it yet.
		internal Component Attach(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_GameObject = this;
			m_Components.Add(component);
			Engine.RegisterComponent(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
			{
				if (c is T && !c.IsDestroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		// By the component class's short or full name.
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.IsDestroyed && (c.GetType().Name == type || c.GetType().FullName == type))
				{
					return c;
				}
			}
			return null;
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			AppendComponents(results);
		}

		private void AppendComponents<T>(List<T> results)
		{
			foreach (Component c in m_Components)
			{
				if (c is T && !c.IsDestroyed)
				{
					results.Add((T)(object)c);
				}
			}
		}

		// Depth first, this object included; without includeInactive only objects active in the hierarchy are searched.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> results = new List<T>();
			GetComponentsInChildren(includeInactive, results);
			return results.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			if (includeInactive || activeInHierarchy)
			{
				CollectInChildren(includeInactive, results);
			}
		}

		private void CollectInChildren<T>(bool includeInactive, List<T> results)
		{
			AppendComponents(results);
			foreach (Transform child in m_Transform.m_Children)
			{
				if (includeInactive || child.m_GameObject.m_ActiveSelf)
				{
					child.m_GameObject.CollectInChildren(includeInactive, results);
				}
			}
		}

		// This object and its parents, nearest first; without includeInactive only objects active in the hierarchy count.
		public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				if (includeInactive || t.m_GameObject.activeInHierarchy)
				{
					t.m_GameObject.AppendComponents(results);
				}
			}
		}
	}
}
