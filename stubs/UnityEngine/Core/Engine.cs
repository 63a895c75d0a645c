// Stand-in for the Unity player's object lifetime and player loop (the Unity host is not available here); written from this project's callers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Bookkeeping shared by Object, GameObject, Transform, Behaviour and Host: scene roots, the messages sent on activation changes
	// (Awake, OnEnable, OnDisable, OnDestroy, OnTransformParentChanged, OnRectTransformDimensionsChange), deferred destroys,
	// coroutines and the per-frame loop (Start, Update, LateUpdate).
	internal static class Engine
	{
		// Scene roots in sibling order.
		internal static readonly List<Transform> Roots = new List<Transform>();

		private static readonly List<Component> s_Components = new List<Component>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<Object> s_PendingDestroy = new List<Object>();

		internal static void RegisterComponent(Component component)
		{
			s_Components.Add(component);
		}

		// ---- activation ------------------------------------------------------------------------------------------

		// Awake (once), then OnEnable if enabled; only while the GameObject is active in the hierarchy.
		internal static void Wake(Component component)
		{
			if (!component.Awoken && component.m_GameObject.activeInHierarchy)
			{
				component.Awoken = true;
				Messages.Send(component, "Awake");
			}
			if (component.IsEnabledFlag && !component.EnableSent && component.m_GameObject.activeInHierarchy)
			{
				component.EnableSent = true;
				Messages.Send(component, "OnEnable");
			}
		}

		internal static void OnActiveInHierarchyChanged(GameObject go, bool wasActive)
		{
			bool isActive = go.activeInHierarchy;
			if (isActive && !wasActive)
			{
				Activate(go);
			}
			else if (!isActive && wasActive)
			{
				Deactivate(go);
			}
		}

		// Parent first: each component, then the children.
		private static void Activate(GameObject go)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				Wake(component);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				Activate(child.m_GameObject);
			}
		}

		// Parent first: each component, then the children.
		private static void Deactivate(GameObject go)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				Disable(component);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				Deactivate(child.m_GameObject);
			}
		}

		// Stops the component's coroutines and sends OnDisable if OnEnable was sent.
		private static void Disable(Component component)
		{
			foreach (Coroutine coroutine in s_Coroutines)
			{
				if (ReferenceEquals(coroutine.Owner, component))
				{
					coroutine.Finished = true;
				}
			}
			if (component.EnableSent)
			{
				component.EnableSent = false;
				Messages.Send(component, "OnDisable");
			}
		}

		internal static void OnEnabledChanged(Behaviour behaviour)
		{
			if (!behaviour.Awoken || !behaviour.m_GameObject.activeInHierarchy || behaviour.m_Enabled == behaviour.EnableSent)
			{
				return;
			}
			behaviour.EnableSent = behaviour.m_Enabled;
			Messages.Send(behaviour, behaviour.m_Enabled ? "OnEnable" : "OnDisable");
		}

		internal static void OnParentChanged(Transform moved, bool wasActive)
		{
			OnActiveInHierarchyChanged(moved.m_GameObject, wasActive);
			SendParentChanged(moved);
			RectTransform rect = moved as RectTransform;
			if (rect != null)
			{
				rect.CheckDimensions();
			}
		}

		private static void SendParentChanged(Transform t)
		{
			if (t.m_GameObject.activeInHierarchy)
			{
				SendToAwoken(t.m_GameObject, "OnTransformParentChanged");
			}
			foreach (Transform child in t.m_Children.ToArray())
			{
				SendParentChanged(child);
			}
		}

		internal static void SendDimensionsChanged(RectTransform rect)
		{
			if (rect.m_GameObject.activeInHierarchy)
			{
				SendToAwoken(rect.m_GameObject, "OnRectTransformDimensionsChange");
			}
		}

		private static void SendToAwoken(GameObject go, string message)
		{
			foreach (Component component in go.m_Components.ToArray())
			{
				if (component.Awoken)
				{
					Messages.Send(component, message);
				}
			}
		}

		// ---- destruction -----------------------------------------------------------------------------------------

		internal static void ScheduleDestroy(Object obj)
		{
			s_PendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.IsDestroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
			}
			else
			{
				obj.IsDestroyed = true;
			}
		}

		// OnDisable through the hierarchy, then OnDestroy, then every object of it is marked destroyed.
		private static void DestroyGameObject(GameObject root)
		{
			if (root.BeingDestroyed)
			{
				return;
			}
			List<GameObject> all = new List<GameObject>();
			CollectHierarchy(root, all);
			foreach (GameObject go in all)
			{
				go.BeingDestroyed = true;
			}
			foreach (GameObject go in all)
			{
				foreach (Component component in go.m_Components.ToArray())
				{
					Disable(component);
				}
			}
			foreach (GameObject go in all)
			{
				SendToAwoken(go, "OnDestroy");
			}
			root.m_Transform.DetachFromParent();
			foreach (GameObject go in all)
			{
				foreach (Component component in go.m_Components)
				{
					component.IsDestroyed = true;
				}
				go.IsDestroyed = true;
			}
		}

		private static void CollectHierarchy(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
			{
				CollectHierarchy(child.m_GameObject, into);
			}
		}

		// Destroys scheduled while these run are carried out too.
		private static void ProcessPendingDestroys()
		{
			for (int i = 0; i < s_PendingDestroy.Count; i++)
			{
				DestroyNow(s_PendingDestroy[i]);
			}
			s_PendingDestroy.Clear();
		}

		// ---- coroutines and frames -------------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			s_Coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		// Start for components that have not started, Update, then one step of each coroutine started before this frame,
		// LateUpdate, pending async loads, then the deferred destroys. Components added during the frame wait for the next one.
		internal static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			Input.BeginFrame();
			s_Components.RemoveAll(c => c.IsDestroyed);
			Component[] components = s_Components.ToArray();
			Coroutine[] coroutines = s_Coroutines.ToArray();

			foreach (Component component in components)
			{
				if (component.EnableSent && !component.Started)
				{
					component.Started = true;
					Messages.Send(component, "Start");
				}
			}
			SendToRunning(components, "Update");
			foreach (Coroutine coroutine in coroutines)
			{
				if (!coroutine.Finished)
				{
					coroutine.Step();
				}
			}
			s_Coroutines.RemoveAll(c => c.Finished);
			SendToRunning(components, "LateUpdate");
			AsyncOperation.UpdatePending();
			ProcessPendingDestroys();
			Input.EndFrame();
		}

		private static void SendToRunning(Component[] components, string message)
		{
			foreach (Component component in components)
			{
				if (component.EnableSent && component.Started)
				{
					Messages.Send(component, message);
				}
			}
		}

		// Destroys every live GameObject now (OnDisable/OnDestroy are sent) and forgets pending work.
		internal static void Reset()
		{
			ProcessPendingDestroys();
			foreach (Transform root in Roots.ToArray())
			{
				DestroyGameObject(root.m_GameObject);
			}
			s_PendingDestroy.Clear();
			s_Coroutines.Clear();
			s_Components.Clear();
			Roots.Clear();
		}
	}
}
