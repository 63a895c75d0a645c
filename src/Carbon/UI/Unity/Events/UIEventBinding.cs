/*
 * Serializable link from a UI event type to a handler method named "ComponentType/MethodName".
 * GetEventHandler splits that name and finds the component in one of two ways. Strict looks only
 * on the stored target object. Flexible searches the owner's transform and then each ancestor. It
 * then binds an EventHandler delegate to that component instance. It returns null when the name is
 * empty, does not split into exactly two parts, or no component is found.
 */
using System;
using Carbon.Core;
using UnityEngine;

namespace Carbon.UI.Unity
{
	[Serializable]
	public class UIEventBinding
	{
		public UIEvent.EventType Type => m_Type;
		[SerializeField]
		private UIEvent.EventType m_Type;
		[SerializeField]
		private HandlerType m_HandlerType;
		[SerializeField]
		private GameObject m_Target;
		[SerializeField]
		private string m_HandlerName;

		public UIEventBinding(UIEvent.EventType eventType, HandlerType handlerType,
		                      GameObject target, string handlerName)
		{
			m_Type = eventType;
			m_HandlerType = handlerType;
			m_Target = target;
			m_HandlerName = handlerName;
		}

		public UIComponent.EventHandler GetEventHandler(UIComponent owner)
		{
			if (m_HandlerName.Length > 0)
			{
				// "Panel/OnClose" gives two parts and is used; "Panel" or "A/B/C" gives one or
				// three parts and falls through to null.
				var parts = m_HandlerName.Split('/');
				if (parts.Length == 2)
				{
					Component target = null;
					switch (m_HandlerType)
					{
						case HandlerType.Strict:
							if (m_Target != null)
							{
								target = m_Target.GetComponent(parts[0]);
							}
							break;
						
						case HandlerType.Flexible:
							// Flexible uses the nearest matching component, starting at the owner
							// itself and walking up the parents.
							target = GetComponent(owner.transform, parts[0]);
							break;
					}
					
					if (target != null)
					{
						// CreateDelegate binds the method named by the second part to this
						// component instance; with this overload a missing or mismatched method
						// throws instead of returning null.
						return Delegate.CreateDelegate(ReflectionTypeHelpers.GetType<UIComponent.EventHandler>.kType,
						                               target, parts[1]) as UIComponent.EventHandler;
					}
				}
			}
			
			return null;
		}

		/// <summary>
		/// Walks from the given transform up through its parents and returns the first component
		/// whose type name matches, or null once the root is passed.
		/// </summary>
		public Component GetComponent(Transform owner, string name)
		{
			while (owner != null)
			{
				var component = owner.GetComponent(name);
				if (component != null)
				{
					return component;
				}
				
				owner = owner.parent;
			}
			
			return null;
		}

		public override string ToString()
		{
			return $"{m_HandlerName}";
		}

		public enum HandlerType
		{
			Strict,
			Flexible
		}
	}
	}
