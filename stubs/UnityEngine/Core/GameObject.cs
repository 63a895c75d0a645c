// Stand-in for Unity's UnityEngine.GameObject (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// A node of the scene: a Transform (or RectTransform) plus components. New GameObjects are active scene roots.
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;

		// Set while DestroyImmediate / the end-of-frame destroy runs on this object: it no longer counts as active.
		internal bool BeingDestroyed;

		private string m_Tag = "Untagged";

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
			: this(name, components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0, true)
		{
			if (components == null)
			{
				return;
			}
			foreach (Type type in components)
			{
				if (type != null && type != typeof(RectTransform) && type != typeof(Transform))
				{
					AddComponent(type);
				}
			}
		}

		internal GameObject(string name, bool rectTransform, bool activeSelf)
		{
			SetNameCore(name);
			m_ActiveSelf = activeSelf;
			Transform t = rectTransform ? new RectTransform() : new Transform();
			t.m_GameObject = this;
			m_Transform = t;
			m_Components.Add(t);
			Engine.RegisterGameObject(this);
			RectTransform rt = t as RectTransform;
			if (rt != null)
			{
				rt.RememberSize();
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value ?? "Untagged"; }
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		// True when this object and all its parents are active (and it is not being destroyed).
		public bool activeInHierarchy
		{
			get
			{
				for (GameObject go = this; go != null; )
				{
					if (!go.m_ActiveSelf || go.BeingDestroyed || go.IsDestroyed)
					{
						return false;
					}
					Transform parent = go.m_Transform != null ? go.m_Transform.m_Parent : null;
					go = parent != null ? parent.m_GameObject : null;
				}
				return true;
			}
		}

		// Sends Awake (first time) / OnEnable, or OnDisable, through the part of the hierarchy whose activeInHierarchy changes.
		public void SetActive(bool value)
		{
			if (IsDestroyed || m_ActiveSelf == value)
			{
				return;
			}
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			Engine.OnActiveInHierarchyChanged(this, was);
		}

		public T AddComponent<T>()
		{
			Component c = AddComponent(typeof(T));
			return c is T ? (T)(object)c : default(T);
		}

		// Adds the [RequireComponent] types first, creates the component (its constructor runs), initialises its serialized fields as
		// Unity's serializer does, then sends Awake/OnEnable if this GameObject is active in the hierarchy.
		public Component AddComponent(Type componentType)
		{
			if (componentType == null)
			{
				throw new ArgumentNullException("componentType");
			}
			if (IsDestroyed)
			{
				throw new InvalidOperationException("AddComponent on a destroyed GameObject.");
			}
			if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.IsInterface
				|| componentType.ContainsGenericParameters)
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType.FullName + ".");
				return null;
			}
			if (componentType == typeof(RectTransform))
			{
				return EnsureRectTransform();
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
				return null;
			}
			if (IsMultipleDisallowed(componentType))
			{
				Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
				return null;
			}

			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				EnsureRequired(require.m_Type0);
				EnsureRequired(require.m_Type1);
				EnsureRequired(require.m_Type2);
			}

			Component component = CreateComponent(componentType);
			AttachComponent(component);
			SerializedFields.InitializeNew(component);
			Engine.OnComponentAdded(component);
			return component;
		}

		private bool IsMultipleDisallowed(Type componentType)
		{
			for (Type t = componentType; t != null && t != typeof(Component); t = t.BaseType)
			{
				if (t.IsDefined(typeof(DisallowMultipleComponent), false))
				{
					foreach (Component existing in m_Components)
					{
						if (!existing.IsDestroyed && existing.GetType() == componentType)
						{
							return true;
						}
					}
					return false;
				}
			}
			return false;
		}

		private void EnsureRequired(Type required)
		{
			if (required == null)
			{
				return;
			}
			if (required == typeof(RectTransform))
			{
				EnsureRectTransform();
				return;
			}
			if (required.IsAssignableFrom(typeof(Transform)) || GetComponent(required) != null)
			{
				return;
			}
			if (required.IsAbstract || required.IsInterface)
			{
				Debug.LogError("RequireComponent: cannot add the abstract type " + required.FullName + " to " + name + ".");
				return;
			}
			AddComponent(required);
		}

		internal static Component CreateComponent(Type componentType)
		{
			try
			{
				return (Component)Activator.CreateInstance(componentType, true);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal void AttachComponent(Component component)
		{
			component.m_GameObject = this;
			m_Components.Add(component);
			Engine.RegisterComponent(component);
		}

		// Replaces the Transform by a RectTransform (keeping parent, sibling place, children and local values).
		internal RectTransform EnsureRectTransform()
		{
			RectTransform existing = m_Transform as RectTransform;
			if (existing != null)
			{
				return existing;
			}
			Transform old = m_Transform;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = this;
			rt.TakeOverFrom(old);
			m_Transform = rt;
			int index = m_Components.IndexOf(old);
			m_Components[index] = rt;
			old.IsDestroyed = true;
			old.m_GameObject = null;
			rt.RememberSize();
			foreach (Transform child in rt.m_Children)
			{
				RectTransform childRect = child as RectTransform;
				if (childRect != null)
				{
					childRect.CheckDimensions();
				}
			}
			return rt;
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

		public Component GetComponent(Type type)
		{
			if (type == null)
			{
				return null;
			}
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && !c.IsDestroyed)
				{
					return c;
				}
			}
			return null;
		}

		// By the component class's short or full name.
		public Component GetComponent(string type)
		{
			if (string.IsNullOrEmpty(type))
			{
				return null;
			}
			foreach (Component c in m_Components)
			{
				Type t = c.GetType();
				if (!c.IsDestroyed && (t.Name == type || t.FullName == type))
				{
					return c;
				}
			}
			return null;
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		public T[] GetComponents<T>()
		{
			List<T> results = new List<T>();
			GetComponents(results);
			return results.ToArray();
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
			if (!includeInactive && !activeInHierarchy)
			{
				return default(T);
			}
			T found = GetComponent<T>();
			if (found != null)
			{
				return found;
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				GameObject go = child.m_GameObject;
				if (go == null || go.IsDestroyed || (!includeInactive && !go.m_ActiveSelf))
				{
					continue;
				}
				found = go.GetComponentInChildren<T>(includeInactive);
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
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
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			CollectInChildren(includeInactive, results);
		}

		public void GetComponentsInChildren<T>(List<T> results)
		{
			GetComponentsInChildren(false, results);
		}

		private void CollectInChildren<T>(bool includeInactive, List<T> results)
		{
			AppendComponents(results);
			foreach (Transform child in m_Transform.m_Children)
			{
				GameObject go = child.m_GameObject;
				if (go == null || go.IsDestroyed || (!includeInactive && !go.m_ActiveSelf))
				{
					continue;
				}
				go.CollectInChildren(includeInactive, results);
			}
		}

		// This object and its parents, nearest first; without includeInactive only objects active in the hierarchy count.
		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				GameObject go = t.m_GameObject;
				if (go == null || (!includeInactive && !go.activeInHierarchy))
				{
					continue;
				}
				T found = go.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> results = new List<T>();
			GetComponentsInParent(includeInactive, results);
			return results.ToArray();
		}

		public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				GameObject go = t.m_GameObject;
				if (go == null || (!includeInactive && !go.activeInHierarchy))
				{
					continue;
				}
				go.AppendComponents(results);
			}
		}
	}
}
