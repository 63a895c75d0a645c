// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (the Unity host is not available here); written from this project's callers.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	// Keeps the selected GameObject and tells the objects it selects and deselects. Pointer events are not routed:
	// the host's part calls the pointer handler interfaces itself.
	public class EventSystem : MonoBehaviour
	{
		private static EventSystem s_Current;

		private GameObject m_CurrentSelected;

		// Made on first use, and again after Host.Reset has destroyed it.
		public static EventSystem current
		{
			get
			{
				if (s_Current == null)
				{
					s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
				}
				return s_Current;
			}
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		// On a change, OnDeselect goes to the active handlers of the old selection, then OnSelect to those of the new one.
		public void SetSelectedGameObject(GameObject selected)
		{
			if (selected == m_CurrentSelected)
			{
				return;
			}
			BaseEventData data = new BaseEventData(this);
			foreach (IDeselectHandler handler in ActiveHandlers<IDeselectHandler>(m_CurrentSelected))
			{
				handler.OnDeselect(data);
			}
			m_CurrentSelected = selected;
			foreach (ISelectHandler handler in ActiveHandlers<ISelectHandler>(selected))
			{
				handler.OnSelect(data);
			}
		}

		private static List<T> ActiveHandlers<T>(GameObject target)
		{
			List<T> handlers = new List<T>();
			if (target != null)
			{
				target.GetComponents(handlers);
				handlers.RemoveAll(handler => handler is Behaviour behaviour && !behaviour.isActiveAndEnabled);
			}
			return handlers;
		}
	}
}
