/*
 * Gives every UI element its own event table, data-binding hookup, parent lookup and timeline
 * playback. Handlers are registered per event type, and FireEvent runs them in order and then
 * releases the event. Initialization is deferred to Start through PostSetup. Only in play mode,
 * with a UIDataBinder present, does Initialize register the data and event bindings and mark the
 * component initialized; Deinitialize, reached from Teardown or OnDestroy, reverses that. OnEnable
 * and OnDisable switch explicit data nodes on and off, replay the director and fire the enable,
 * disable and mouse-out events.
 */
using System;
using System.Collections.Generic;
using Carbon.Core;
using Carbon.Core.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Carbon.UI.Unity
{
	// Provides a common base for all UI elements, will ensure we have a transform and can handle playback.
	[SelectionBase]
	[DisallowMultipleComponent]
	public abstract class UIComponent : MonoBehaviour
	{
		[SerializeField]
		protected string m_UserData;

		[SerializeField]
		protected bool m_Draggable;

		[SerializeField, LinkedProperty("Disabled")]
		protected bool m_Disabled;

		[UIComponentEditorExcluded]
		[SerializeField]
		protected List<UIEventBinding> m_EventBindings;

		[SerializeField, HideInInspector]
		protected string m_BindingID;

		[UIComponentEditorExcluded]
		[SerializeField]
		protected UIComponentDataBinding m_SerializedBindingData;

		[SerializeField]
		private UIComponentAdvancedInfo m_AdvancedInfo;

		protected UIDataBindingData mDataBindingData;

		public UIComponentDataBinding SerializedBindingData  { get { return m_SerializedBindingData; } set { m_SerializedBindingData = value; } }
		public UIDataNode DataNode { get; set; }

		public delegate void EventHandler(UIEvent uiEvent);

		/// <summary>
		/// Holds one handler list per event type. Each list is created on the first registration
		/// and kept afterwards, possibly empty.
		/// </summary>
		Dictionary<UIEvent.EventType, List<EventHandler>> mRegisteredEvents = new Dictionary<UIEvent.EventType, List<EventHandler>>(EnumHelper.Get<UIEvent.EventType>.kCount, EnumComparer<UIEvent.EventType>.Default);

		/// <summary>
		/// Shared by all components as a reusable buffer for ParentComponent lookups; its contents
		/// only matter right after a lookup.
		/// </summary>
		protected static List<UIComponent> sParentScratchPad = new List<UIComponent>(5);
		protected static bool sDragging = false;

		protected Transform mTransform;
		private bool mTrigger;
		private bool mUsedTrigger;
		protected UIComponent mParentComponent;
		protected bool mParentHasBeenFound;
		private UIComponent mPassedReferenceComponent;

		#region Event registration
		public void RegisterEvent(UIEvent.EventType type, EventHandler handler)
		{
			List<EventHandler> handlers;

			if (mRegisteredEvents.TryGetValue(type, out handlers) == true)
			{
				handlers.Add(handler);
			}
			else
			{
				handlers = new List<EventHandler> { handler };
				mRegisteredEvents.Add(type, handlers);
			}
		}

		public void UnregisterEvent(UIEvent.EventType type, EventHandler handler)
		{
			List<EventHandler> handlers;

			if (mRegisteredEvents.TryGetValue(type, out handlers) == true)
			{
				// Removes only the first matching entry, so a handler that was registered twice
				// still runs once more.
				handlers.Remove(handler);
			}
		}

		public void FireEvent(UIEvent uiEvent)
		{
			List<EventHandler> handlers;

			if (mRegisteredEvents.TryGetValue(uiEvent.Type, out handlers) == true)
			{
				// Handlers run in registration order. Adding or removing a handler of the same
				// type from inside a handler changes the list during enumeration and throws.
				foreach (var handler in handlers)
				{
					handler(uiEvent);
				}
			}

			// Release runs after all handlers, even when none are registered for the type, so
			// every fired event is released here exactly once.
			uiEvent.Release();
		}

		protected bool HasEvent(UIEvent.EventType eventType)
		{
			// Checks only for the key, so a type whose list was emptied by ReleaseBindings still
			// counts as registered.
			return mRegisteredEvents.ContainsKey(eventType);
		}

		#endregion
		#region Properties / Accessors

		public string UserData
		{
			get { return m_UserData; }
			set { m_UserData = value; }
		}

		public bool Draggable
		{
			get { return m_Draggable; }
			set { m_Draggable = value; }
		}

		[DataBindable]
		public bool Disabled
		{
			get { return m_Disabled; }
			set
			{
				// Events fire only on an actual change; assigning the current value does nothing.
				if (m_Disabled != value)
				{
					m_Disabled = value;
					if (m_Disabled)
					{
						FireEvent(UIDisabledEvent.Get(this));
					}
					else
					{
						FireEvent(UIEnabledEvent.Get(this));
					}
				}
			}
		}

		[DataBindable]
		public bool Visible
		{
			get
			{
				return gameObject.activeSelf;
			}
			set
			{
				if (value != gameObject.activeSelf)
				{
					// SetActive runs first, so hiding can run OnDisable, with its
					// UIOnDisableEvent, before UIHideEvent fires.
					gameObject.SetActive(value);

					if (value)
					{
						FireEvent(UIShowEvent.Get(this));
					}
					else
					{
						FireEvent(UIHideEvent.Get(this));
					}
				}
			}
		}

		[DataBindable]
		public bool Trigger
		{
			get
			{
				return mTrigger;
			}
			set
			{
				// The first assignment always fires, even when it equals the default false; later
				// assignments fire only on change. For example, setting false, false, true fires
				// twice.
				if (mTrigger != value || !mUsedTrigger)
				{
					mUsedTrigger = true;
					mTrigger = value;

					FireEvent(UITriggerEvent.Get(this));
				}
			}
		}

		[Obsolete("Use BindingCacheID instead")]
		public string BindingID { get { return m_BindingID; } set { m_BindingID = value; } }

		public string BindingCacheID
		{
			get
			{
				if (m_SerializedBindingData == null)
				{
					return string.Empty;
				}

				return m_SerializedBindingData.BindingID;
			}
		}

		public bool Initialized
		{
			get { return mInitialized; }
		}

		public UIDataBindingData DataBindingData
		{
			get
			{
				if (SerializedBindingData != null && SerializedBindingData.IsValid())
				{
					// Reads the binding data once and caches it. Returns null whenever the
					// serialized data is missing or invalid.
					return mDataBindingData ?? (mDataBindingData = UIDataBindingHelpers.ReadBindingData(this));
				}

				return null;
			}
			set
			{
				mDataBindingData = value;
			}
		}

		public Transform Transform
		{
			get
			{
				return mTransform ?? (mTransform = GetComponent<Transform>());
			}
		}

		public virtual bool IsCanvasElement
		{
			get { return false; }
		}

		public UIComponent ParentComponent
		{
			get
			{
				// If we don't have a parent yet, ask for it.
				if (mParentComponent == null && !mParentHasBeenFound || !Application.isPlaying)
				{
					mParentHasBeenFound = Application.isPlaying;

					if (transform.parent != null)
					{
						sParentScratchPad.Clear();
						// Starts at the parent, so this component itself is never returned.
						// Inactive ancestors count, and index 0 is the nearest one.
						transform.parent.GetComponentsInParent<UIComponent>(true, sParentScratchPad);

						if (sParentScratchPad.Count > 0)
						{
							if (!Application.isPlaying)
							{
								return sParentScratchPad[0];
							}

							mParentComponent = sParentScratchPad[0];
						}
					}
				}

				return mParentComponent;
			}
		}

		protected PlayableDirector mPlayableDirector;
		protected bool mInitialized;

		public bool MouseOver { get; protected set; }
		public bool Dragging { get; protected set; }

		#endregion

		protected UIComponent()
		{
			m_AdvancedInfo = new UIComponentAdvancedInfo();
		}
		protected virtual void OnTransformParentChanged()
		{
			// Clears the cached parent so that the next ParentComponent access searches again.
			mParentComponent = null;
			mParentHasBeenFound = false;
		}

		protected UnityEngine.UI.LayoutGroup mLayoutGroup;
		protected virtual void Start()
		{
			mLayoutGroup = GetComponent<LayoutGroup>();
			mPlayableDirector = GetComponent<PlayableDirector>();
			// Initialization waits until Start, which runs after the first OnEnable. That is why
			// OnEnable's enable event is gated on mInitialized and Initialize fires the event
			// itself.
			PostSetup();
		}

		protected virtual void OnEnable()
		{
			// Restarts play-on-awake timelines from time zero on every enable, not just the first.
			// Evaluate applies the first frame at once.
			if (mPlayableDirector != null && mPlayableDirector.playOnAwake)
			{
				mPlayableDirector.time = 0;
				mPlayableDirector.Play();
				mPlayableDirector.Evaluate();
			}

			// An explicitly bound component lets its data node be processed only while the
			// component is enabled.
			if (m_SerializedBindingData != null && m_SerializedBindingData.Context == UIDataBindingData.ContextType.Explicit)
			{
				if (DataNode != null)
				{
					DataNode.SetAvailableToProcess(true);
				}
			}

			if (mInitialized)
			{
				FireEvent(UIOnEnableEvent.Get(this));
			}
		}

		protected virtual void OnDisable()
		{
			if (m_SerializedBindingData != null && m_SerializedBindingData.Context == UIDataBindingData.ContextType.Explicit)
			{
				if (DataNode != null)
				{
					DataNode.SetAvailableToProcess(false);
				}
			}

			// Closes any hover in progress with a mouse-out event and resets MouseOver, so the
			// component starts unhovered when enabled again.
			if (MouseOver)
			{
				FireEvent(UIMouseOutEvent.Get(this));
			}
			MouseOver = false;
			// Unlike the enable event in OnEnable, this fires whether or not the component was
			// initialized.
			FireEvent(UIOnDisableEvent.Get(this));
		}

		protected virtual void OnDestroy()
		{
			if (mInitialized)
			{
				Deinitialize();
			}
		}

		public void PostSetup()
		{
			// Initializes at most once, and only in play mode with a UIDataBinder present. Being
			// public, it can be called again later, for example once the binder exists; calls
			// after initialization do nothing.
			if (!mInitialized && Application.isPlaying && UIDataBinder.Instance != null)
			{
				Initialize();
			}
		}

		public void Teardown()
		{
			if (mInitialized)
			{
				Deinitialize();
			}
		}

		protected virtual void Initialize()
		{
			PrepareBindings();
			mInitialized = true;

			// Fire enable event, like OnEnable
			FireEvent(UIOnEnableEvent.Get(this));
		}

		protected virtual void Deinitialize()
		{
			ReleaseBindings();
			mInitialized = false;
		}

		#region DataBindings

		protected virtual void PrepareBindings()
		{
			if (HasDataBindings())
			{
				// HasDataBindings reads DataBindingData, which fills mDataBindingData, so the
				// cache is already set when it is registered here.
				UIDataBinder.Instance.Register(mDataBindingData);

				foreach(var bindingGroup in DataBindingData)
				{
					foreach(var binding in bindingGroup)
					{
						// Event-type bindings become ordinary handlers on their action event type.
						if (binding.Type == UIDataBinding.BindingType.Event)
						{
							RegisterEvent(binding.ActionEventType, binding.FireEvent);
						}
					}
				}
			}

			if (HasEventBindings())
			{
				foreach (var eventBinding in m_EventBindings)
				{
					RegisterEventBinding(eventBinding);
				}
			}
		}

		private void RegisterEventBinding(UIEventBinding eventBinding)
		{
			// A binding that yields no handler is skipped.
			EventHandler eventHandler = eventBinding.GetEventHandler(this);
			if (eventHandler != null)
			{
				RegisterEvent(eventBinding.Type, eventHandler);
			}
		}

		protected virtual void ReleaseBindings()
		{
			if (mDataBindingData != null)
			{
				UIDataBinder.Instance.Unregister(mDataBindingData);
			}

			foreach (var eventHandlerEntry in mRegisteredEvents)
			{
				// Empties every list, including handlers that other components registered here,
				// such as a dropdown's click handler on its button. The keys remain.
				eventHandlerEntry.Value.Clear();
			}
		}

		public bool HasEventBindings()
		{
			return m_EventBindings != null;
		}

		public bool HasDataBindings()
		{
			return DataBindingData != null;
		}

		public bool HasPropertyBinding(string propertyName)
		{
			return HasDataBindings() && DataBindingData.HasBinding(propertyName);
		}

		public bool IsExplicitBinding()
		{
			return HasDataBindings() && m_SerializedBindingData.Context == UIDataBindingData.ContextType.Explicit;
		}

		public void AddEventBinding(UIEventBinding eventBinding)
		{
			m_EventBindings.Add(eventBinding);
			// Before initialization the binding is only stored; PrepareBindings registers it later
			// along with the others.
			if (mInitialized)
			{
				RegisterEventBinding(eventBinding);
			}
		}

		public virtual void SetUIData(UIData data)
		{
			// Updating cached layout groups take time, particularly
			// when these are nested, temporarily disable layouts
			// until we can iterate through these remaining recursed
			// bindings before re-enabling the layout groups.
			ToggleLayoutGroup(false);
			UIDataBinder.Instance.SetData(this, data);
			ToggleLayoutGroup(true);
		}

		public virtual void ClearUIData()
		{
			// Updating cached layout groups take time, particularly
			// when these are nested, temporarily disable layouts
			// until we can iterate through these remaining recursed
			// bindings before re-enabling the layout groups.
			ToggleLayoutGroup(false);
			UIDataBinder.Instance.SetData(this, null);
			ToggleLayoutGroup(true);
		}

		// Assigns a playable director component as a databindable target
		public void FirePlayableDirector(UIEvent uiEvent)
		{
			FirePlayableDirector(uiEvent, mPlayableDirector);
		}
		
		// Assigns a playable director component as a databindable target
		public void FirePlayableDirector(UIEvent uiEvent, PlayableDirector director)
		{
			if (director != null)
			{
				// Rewinds to zero, plays, and evaluates at once so that the first frame is applied
				// immediately.
				director.time = 0;
				director.Play();
				director.Evaluate();
			}
		}

		// Specific calls are used through the GUI. This point allows us to manually call
		// components on triggers safely should it be required. 
		public void TriggerEvent(UIEvent.EventType eventType)
		{
			// Event types not listed here are ignored. Pointer, drag and item events get null
			// event data, and Change gets zero values.
			switch (eventType)
			{
				case UIEvent.EventType.LeftClick:
					FireEvent(UIClickEvent.Get(this, PointerEventData.InputButton.Left));
					break;
				case UIEvent.EventType.DoubleLeftClick:
					FireEvent(UIDoubleClickEvent.Get(this));
					break;
				case UIEvent.EventType.MouseOver:
					FireEvent(UIMouseOverEvent.Get(this));
					break;
				case UIEvent.EventType.MouseOut:
					FireEvent(UIMouseOutEvent.Get(this));
					break;
				case UIEvent.EventType.MouseUp:
					FireEvent(UIMouseUpEvent.Get(this, null));
					break;
				case UIEvent.EventType.MouseDown:
					FireEvent(UIMouseDownEvent.Get(this, null));
					break;
				case UIEvent.EventType.Change:
					FireEvent(UIChangeEvent.Get(this, 0, 0));
					break;
				case UIEvent.EventType.Submit:
					FireEvent(UISubmitEvent.Get(this));
					break;
				case UIEvent.EventType.Select:
					FireEvent(UISelectEvent.Get(this));
					break;
				case UIEvent.EventType.BeginDrag:
					FireEvent(UIBeginDragEvent.Get(this, null));
					break;
				case UIEvent.EventType.Drag:
					FireEvent(UIDragEvent.Get(this, null));
					break;
				case UIEvent.EventType.EndDrag:
					FireEvent(UIEndDragEvent.Get(this, null));
					break;
				case UIEvent.EventType.ComponentEnabled:
					FireEvent(UIEnabledEvent.Get(this));
					break;
				case UIEvent.EventType.ComponentDisabled:
					FireEvent(UIDisabledEvent.Get(this));
					break;
				case UIEvent.EventType.ItemClick:
					FireEvent(UIItemClickEvent.Get(this, null));
					break;
				case UIEvent.EventType.Refresh:
					FireEvent(UIRefreshEvent.Get(this));
					break;
				case UIEvent.EventType.Trigger:
					FireEvent(UITriggerEvent.Get(this));
					break;
				case UIEvent.EventType.Deselect:
					FireEvent(UIDeselectEvent.Get(this));
					break;
				case UIEvent.EventType.Show:
					FireEvent(UIShowEvent.Get(this));
					break;
				case UIEvent.EventType.Hide:
					FireEvent(UIHideEvent.Get(this));
					break;
				case UIEvent.EventType.KeyDown:
					FireEvent(UIKeyDownEvent.Get(this));
					break;
				case UIEvent.EventType.UserEvent:
					FireEvent(UIUserEvent.Get(this));
					break;
				case UIEvent.EventType.PlayMovie:
					FireEvent(UIPlayMovieEvent.Get(this));
					break;
				case UIEvent.EventType.StopMovie:
					FireEvent(UIStopMovieEvent.Get(this));
					break;
				case UIEvent.EventType.PauseMovie:
					FireEvent(UIPauseMovieEvent.Get(this));
					break;
				case UIEvent.EventType.EscapeKeydown:
					FireEvent(UIEscapeKeyDownEvent.Get(this));
					break;
				case UIEvent.EventType.ScrollEnd:
					FireEvent(UIScrollEndEvent.Get(this));
					break;
				case UIEvent.EventType.MovieFinish:
					FireEvent(UIMovieFinishEvent.Get(this));
					break;
			}
		}

		[CarbonUnityEditorInfo("When called, sets this components databinding path to the UIEvent's owner")]
		public void PassUIDataFromComponent(UIEvent uiEvent)
		{
			mPassedReferenceComponent = uiEvent.Owner;

			// A null owner passes null data, which clears this component's data.
			var data = mPassedReferenceComponent == null ? null : UIDataBinder.Instance.GetData(mPassedReferenceComponent);

			SetUIData(data);
		}

		[CarbonUnityEditorInfo("When called, clears the databinding if the caller is the last component to pass ui data")]
		public void ClearUIDataFromComponent(UIEvent uiEvent)
		{
			// Only the component that last passed data may clear it. After A and then B pass data,
			// a clear from A is ignored.
			if (mPassedReferenceComponent == uiEvent.Owner)
			{
				mPassedReferenceComponent = null;
				ClearUIData();
			}
		}

		[CarbonUnityEditorInfo("When called, turns on this game object")]
		public void TurnOnGameObject(UIEvent uiEvent)
		{
			gameObject.SetActiveExt(true);
		}

		[CarbonUnityEditorInfo("When called, turns off this game object")]
		public void TurnOffGameObject(UIEvent uiEvent)
		{
			gameObject.SetActiveExt(false);
		}

		public void ToggleLayoutGroup(bool on)
		{
			if (mLayoutGroup != null)
			{
				mLayoutGroup.enabled = on;
			}
		}
		#endregion

		#region Debug

		public string GetDebugName()
		{
			string debugName = gameObject.name;

			// Prepends each ancestor's name, giving a root-first path such as Canvas/Panel/Button.
			for (Transform trans = transform.parent; trans != null; trans = trans.transform.parent)
			{
				debugName = string.Format("{0}/{1}", trans.gameObject.name, debugName);
			}

			return debugName;
		}
		#endregion

		[CarbonUnityEditorInfo("When called, toggles the active state of the game object")]
		public void ToggleGameObject(UIEvent uiEvent)
		{
			gameObject.SetActive(gameObject.activeSelf == false);
		}
	}
}
