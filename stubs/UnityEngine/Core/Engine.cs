// Stand-in for the Unity player's object lifetime and player loop (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Bookkeeping shared by Object, GameObject, Transform, Behaviour and Host: live objects, scene roots, message sending on
	// activation changes, deferred destroys, coroutines and the per-frame loop.
	internal static class Engine
	{
		// Scene roots in sibling order.
		internal static readonly List<Transform> Roots = new List<Transform>();

		private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		private static readonly List<Component> s_Components = new List<Component>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<Object> s_PendingDestroy = new List<Object>();
		private static bool s_InFrame;

		internal static void RegisterGameObject(GameObject go)
		{
			s_GameObjects.Add(go);
			Roots.Add(go.m_Transform);
		}

		internal static void RegisterComponent(Component component)
		{
			if (!(component is Transform))
			{
				s_Components.Add(component);
			}
		}

		internal static IEnumerable<GameObject> LiveGameObjects
		{
			get
			{
				foreach (GameObject go in s_GameObjects.ToArray())
				{
					if (!go.IsDestroyed)
					{
						yield return go;
					}
				}
			}
		}

		// ---- activation ------------------------------------------------------------------------------------------

		internal static void OnComponentAdded(Component component)
		{
			GameObject go = component.m_GameObject;
			if (go != null && go.activeInHierarchy)
			{
				Wake(component);
			}
		}

		private static void Wake(Component component)
		{
			if (component.IsDestroyed || component is Transform)
			{
				return;
			}
			if (!component.Awoken)
			{
				component.Awoken = true;
				Messages.Send(component, Messages.Awake);
			}
			GameObject go = component.m_GameObject;
			if (!component.IsDestroyed && component.IsEnabledFlag && !component.EnableSent && go != null && go.activeInHierarchy)
			{
				component.EnableSent = true;
				Messages.Send(component, Messages.OnEnable);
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

		// Parent first: Awake (once) then OnEnable for each component, then the children.
		private static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					return;
				}
				if (ReferenceEquals(component.m_GameObject, go))
				{
					Wake(component);
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				GameObject childGo = child.m_GameObject;
				if (childGo != null && !childGo.IsDestroyed && ReferenceEquals(child.m_Parent, go.m_Transform))
				{
					Activate(childGo);
				}
			}
		}

		// Parent first: OnDisable for each enabled component and stop the coroutines, then the children.
		private static void Deactivate(GameObject go)
		{
			if (go.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in go.m_Components.ToArray())
			{
				Disable(component);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				GameObject childGo = child.m_GameObject;
				if (childGo != null && !childGo.IsDestroyed)
				{
					Deactivate(childGo);
				}
			}
		}

		private static void Disable(Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null)
			{
				StopCoroutines(behaviour);
			}
			if (component.EnableSent)
			{
				component.EnableSent = false;
				Messages.Send(component, Messages.OnDisable);
			}
		}

		internal static void OnEnabledChanged(Behaviour behaviour)
		{
			GameObject go = behaviour.m_GameObject;
			if (behaviour.IsDestroyed || go == null || !behaviour.Awoken || !go.activeInHierarchy)
			{
				return;
			}
			if (behaviour.m_Enabled && !behaviour.EnableSent)
			{
				behaviour.EnableSent = true;
				Messages.Send(behaviour, Messages.OnEnable);
			}
			else if (!behaviour.m_Enabled && behaviour.EnableSent)
			{
				behaviour.EnableSent = false;
				Messages.Send(behaviour, Messages.OnDisable);
			}
		}

		internal static void OnParentChanged(Transform moved, bool wasActive)
		{
			GameObject go = moved.m_GameObject;
			OnActiveInHierarchyChanged(go, wasActive);
			SendParentChanged(moved);
			RectTransform rect = moved as RectTransform;
			if (rect != null && !rect.IsDestroyed)
			{
				rect.CheckDimensions();
			}
		}

		private static void SendParentChanged(Transform t)
		{
			GameObject go = t.m_GameObject;
			if (go == null || go.IsDestroyed)
			{
				return;
			}
			if (go.activeInHierarchy)
			{
				foreach (Component component in go.m_Components.ToArray())
				{
					if (component.Awoken && !component.IsDestroyed && !(component is Transform))
					{
						Messages.Send(component, Messages.OnTransformParentChanged);
					}
				}
			}
			foreach (Transform child in t.m_Children.ToArray())
			{
				SendParentChanged(child);
			}
		}

		internal static void SendDimensionsChanged(RectTransform rect)
		{
			GameObject go = rect.m_GameObject;
			if (go == null || go.IsDestroyed || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in go.m_Components.ToArray())
			{
				if (component.Awoken && !component.IsDestroyed && !(component is Transform))
				{
					Messages.Send(component, Messages.OnRectTransformDimensionsChange);
				}
			}
		}

		// ---- destruction -----------------------------------------------------------------------------------------

		internal static void ScheduleDestroy(Object obj)
		{
			if ((object)obj == null || obj.IsDestroyed || obj.DestroyPending)
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			obj.DestroyPending = true;
			s_PendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.IsDestroyed)
			{
				return;
			}
			obj.DestroyPending = false;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				DestroyComponent(component);
				return;
			}
			obj.IsDestroyed = true;
		}

		private static void DestroyGameObject(GameObject root)
		{
			if (root.IsDestroyed || root.BeingDestroyed)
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
				foreach (Component component in go.m_Components.ToArray())
				{
					if (component.Awoken && !component.IsDestroyed && !(component is Transform))
					{
						Messages.Send(component, Messages.OnDestroy);
					}
				}
			}
			root.m_Transform.DetachFromParent();
			foreach (GameObject go in all)
			{
				foreach (Component component in go.m_Components)
				{
					component.IsDestroyed = true;
					component.DestroyPending = false;
				}
				go.IsDestroyed = true;
				go.DestroyPending = false;
			}
		}

		private static void CollectHierarchy(GameObject go, List<GameObject> into)
		{
			if (go.IsDestroyed || go.BeingDestroyed)
			{
				return;
			}
			into.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
			{
				if (child.m_GameObject != null)
				{
					CollectHierarchy(child.m_GameObject, into);
				}
			}
		}

		private static void DestroyComponent(Component component)
		{
			Disable(component);
			if (component.Awoken && !component.IsDestroyed)
			{
				Messages.Send(component, Messages.OnDestroy);
			}
			GameObject go = component.m_GameObject;
			if (go != null)
			{
				go.m_Components.Remove(component);
			}
			component.IsDestroyed = true;
		}

		private static void ProcessPendingDestroys()
		{
			for (int round = 0; round < 100 && s_PendingDestroy.Count > 0; round++)
			{
				Object[] batch = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object obj in batch)
				{
					if (obj.DestroyPending)
					{
						DestroyNow(obj);
					}
				}
			}
		}

		// ---- coroutines ------------------------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			if (owner.m_Coroutines == null)
			{
				owner.m_Coroutines = new List<Coroutine>();
			}
			owner.m_Coroutines.Add(coroutine);
			s_Coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			if (owner.m_Coroutines == null)
			{
				return;
			}
			foreach (Coroutine coroutine in owner.m_Coroutines.ToArray())
			{
				coroutine.Stop();
			}
			owner.m_Coroutines.Clear();
		}

		private static void ResumeCoroutines()
		{
			foreach (Coroutine coroutine in s_Coroutines.ToArray())
			{
				if (!coroutine.ReadyToResume)
				{
					continue;
				}
				MonoBehaviour owner = coroutine.Owner;
				if (owner.IsDestroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
				{
					coroutine.Stop();
					continue;
				}
				coroutine.Step();
			}
			s_Coroutines.RemoveAll(c => c.Finished);
			foreach (Component component in s_Components)
			{
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && behaviour.m_Coroutines != null && behaviour.m_Coroutines.Count > 0)
				{
					behaviour.m_Coroutines.RemoveAll(c => c.Finished);
				}
			}
		}

		// ---- frame -----------------------------------------------------------------------------------------------

		internal static void RunFrame(float deltaTime)
		{
			if (s_InFrame)
			{
				throw new InvalidOperationException("Host.RunFrame was called from inside a frame.");
			}
			s_InFrame = true;
			try
			{
				Time.Advance(deltaTime);
				Input.BeginFrame();
				Compact();

				Component[] components = s_Components.ToArray();
				foreach (Component component in components)
				{
					if (IsRunning(component) && !component.Started)
					{
						component.Started = true;
						IEnumerator routine = Messages.Send(component, Messages.Start) as IEnumerator;
						MonoBehaviour behaviour = component as MonoBehaviour;
						if (routine != null && behaviour != null && IsRunning(behaviour))
						{
							behaviour.StartCoroutine(routine);
						}
					}
				}
				foreach (Component component in components)
				{
					if (IsRunning(component) && component.Started)
					{
						Messages.Send(component, Messages.Update);
					}
				}
				ResumeCoroutines();
				foreach (Component component in components)
				{
					if (IsRunning(component) && component.Started)
					{
						Messages.Send(component, Messages.LateUpdate);
					}
				}
				AsyncOperation.UpdatePending();
				ProcessPendingDestroys();
				Input.EndFrame();
			}
			finally
			{
				s_InFrame = false;
			}
		}

		private static bool IsRunning(Component component)
		{
			return component.EnableSent && !component.IsDestroyed;
		}

		private static void Compact()
		{
			s_Components.RemoveAll(c => c.IsDestroyed);
			s_GameObjects.RemoveAll(g => g.IsDestroyed);
		}

		// Destroys every live GameObject now (OnDisable/OnDestroy are sent) and forgets pending work.
		internal static void Reset()
		{
			ProcessPendingDestroys();
			foreach (Transform root in Roots.ToArray())
			{
				GameObject go = root.m_GameObject;
				if (go != null && !go.IsDestroyed)
				{
					DestroyGameObject(go);
				}
			}
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (!go.IsDestroyed)
				{
					DestroyGameObject(go);
				}
			}
			s_PendingDestroy.Clear();
			foreach (Coroutine coroutine in s_Coroutines)
			{
				coroutine.Stop();
			}
			s_Coroutines.Clear();
			s_Components.Clear();
			s_GameObjects.Clear();
			Roots.Clear();
			s_InFrame = false;
		}
	}
}
