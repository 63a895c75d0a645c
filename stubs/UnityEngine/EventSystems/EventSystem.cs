// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Keeps the selected GameObject and tells the objects it selects and deselects (ISelectHandler /
	/// IDeselectHandler). Pointer events are not routed by the stand-in: the host's part calls the pointer handler
	/// interfaces itself.
	/// <see cref="current"/> is the first enabled EventSystem; when there is none, reading it creates a GameObject
	/// "EventSystem" carrying one. <see cref="Host.Reset"/> forgets them all.
	/// </summary>
	[DisallowMultipleComponent]
	public class EventSystem : MonoBehaviour
	{
		private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

		[NonSerialized]
		private GameObject m_CurrentSelected;
		[NonSerialized]
		private bool m_SelectionGuard;
		[NonSerialized]
		private BaseEventData m_DummyData;

		static EventSystem()
		{
			Host.Resetting += ResetStatics;
		}

		/// <summary>The EventSystem in use (created on first use when there is none).</summary>
		public static EventSystem current
		{
			get
			{
				for (int i = s_EventSystems.Count - 1; i >= 0; i--)
				{
					if (s_EventSystems[i] == null)
					{
						s_EventSystems.RemoveAt(i);
					}
				}

				if (s_EventSystems.Count == 0)
				{
					GameObject gameObject = new GameObject("EventSystem");
					EventSystem created = gameObject.AddComponent<EventSystem>();
					if (!s_EventSystems.Contains(created))
					{
						s_EventSystems.Add(created);
					}
				}

				return s_EventSystems[0];
			}
			set
			{
				int index = s_EventSystems.IndexOf(value);
				if (index > 0)
				{
					s_EventSystems.RemoveAt(index);
					s_EventSystems.Insert(0, value);
				}
				else if (index < 0 && value != null)
				{
					s_EventSystems.Insert(0, value);
				}
			}
		}

		/// <summary>The selected GameObject, or null.</summary>
		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		public void SetSelectedGameObject(GameObject selected)
		{
			if (m_DummyData == null)
			{
				m_DummyData = new BaseEventData(this);
			}
			SetSelectedGameObject(selected, m_DummyData);
		}

		/// <summary>
		/// Selects <paramref name="selected"/> (null clears the selection). When it differs from the current one,
		/// OnDeselect is called on the active IDeselectHandler components of the previously selected GameObject, then
		/// OnSelect on the active ISelectHandler components of the new one. Called again from inside one of those
		/// handlers, it logs an error and does nothing.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_SelectionGuard)
			{
				Debug.LogError("Attempting to select " + (selected != null ? selected.name : "null") + " while already selecting an object.");
				return;
			}

			m_SelectionGuard = true;
			try
			{
				if (ReferenceEquals(selected, m_CurrentSelected))
				{
					return;
				}

				GameObject previous = m_CurrentSelected;
				List<IDeselectHandler> deselectHandlers = GetHandlers<IDeselectHandler>(previous);
				for (int i = 0; i < deselectHandlers.Count; i++)
				{
					deselectHandlers[i].OnDeselect(pointer);
				}

				m_CurrentSelected = selected;
				List<ISelectHandler> selectHandlers = GetHandlers<ISelectHandler>(selected);
				for (int i = 0; i < selectHandlers.Count; i++)
				{
					selectHandlers[i].OnSelect(pointer);
				}
			}
			finally
			{
				m_SelectionGuard = false;
			}
		}

		protected virtual void OnEnable()
		{
			if (!s_EventSystems.Contains(this))
			{
				s_EventSystems.Add(this);
			}
		}

		protected virtual void OnDisable()
		{
			s_EventSystems.Remove(this);
		}

		// The handlers on the GameObject itself whose component is active: a Behaviour must be enabled on an
		// active GameObject, as Unity's event execution requires.
		private static List<T> GetHandlers<T>(GameObject target) where T : class
		{
			List<T> result = new List<T>();
			if (target == null || !target.activeInHierarchy)
			{
				return result;
			}
			target.GetComponents(result);
			result.RemoveAll(handler =>
			{
				Behaviour behaviour = handler as Behaviour;
				return behaviour != null && !behaviour.isActiveAndEnabled;
			});
			return result;
		}

		private static void ResetStatics()
		{
			s_EventSystems.Clear();
		}
	}
}
