/*
 * Defines pooled UI event objects that carry an event kind, an owning component and, for some
 * kinds, input data. Each concrete event class gets its own static stack pool through the
 * self-referencing generic base. Its static Get method reserves an instance from that pool,
 * overwrites the type, owner and payload fields, and returns it. Release clears the owner, and the
 * pointer data where held, through the OnEventReleased chain, then returns the instance to the
 * pool. A caller must not use an event after releasing it, and fields not reset on release keep
 * their values until the next Get overwrites them.
 */
using Carbon.Core;
using Carbon.Core.Events;
using Carbon.Core.Pooling;
using UnityEngine.EventSystems;

namespace Carbon.UI.Unity
{
	public abstract class UIEvent : EventBase, IReleasable
	{
	    /// <summary>
	    /// Values follow declaration order, so inserting or reordering members changes the numbers
	    /// of all members after it.
	    /// </summary>
	    public enum EventType
	    {
	        LeftClick,
            DoubleLeftClick,
	        MouseOver,
	        MouseOut,
	        MouseUp,
	        MouseDown,
	        Change,
	        Submit,
	        Select,
	        BeginDrag,
	        Drag,
	        EndDrag,
	        ComponentEnabled,
	        ComponentDisabled,
	        ItemClick,
	        Refresh,
	        Trigger,
	        SceneLoad,
	        Deselect,
	        Show,
	        Hide,
	        KeyDown,
	        UserEvent,
	        TextChange,
	        RightClick,
	        MiddleClick,
	        GameObjectOnEnable,
	        GameObjectOnDisable,
	        Scroll,
	        ChangeFloatValue,  //float value changed
	        UIItemSet,
	        PlayMovie,      
	        StopMovie,      
	        PauseMovie,
            FilterChanged,
	        EscapeKeydown,
	        MovieFinish,
	        ScrollEnd,
        }
	    
		/// <summary>
		/// The Get factories of subclasses write this field directly, because the Type property's
		/// setter is protected.
		/// </summary>
		protected UIEvent.EventType mType;
		protected UIComponent mOwner;

        public UIEvent.EventType Type
		{
			get => mType;
		    protected set => mType = value;
		}

		public UIComponent Owner
		{
			get => mOwner;
		    protected set => mOwner = value;
		}

		/// <summary>
		/// The base release only runs the reset hook; the generic subclass adds the return to the
		/// pool.
		/// </summary>
		public virtual void Release()
		{
			OnEventReleased();
		}

		protected virtual void OnEventReleased()
		{
			Owner = null;
		}
	}

	/// <summary>
	/// TEvent names the concrete subclass itself. That gives each event class its own static pool
	/// and lets Release cast this back to TEvent.
	/// </summary>
	public abstract class UIEvent<TEvent> : UIEvent where TEvent : UIEvent<TEvent>, new()
	{
		private const int kEventPoolEstimatedHWM = 6;

		/// <summary>
		/// The pool is static per closed generic type, so each event class draws from a separate
		/// pool.
		/// </summary>
		static readonly StackPool<TEvent> sPool = new StackPool<TEvent>(kEventPoolEstimatedHWM, 2, null, true);

		protected static TEvent Reserve()
		{
			return sPool.Reserve();
		}

		/// <summary>
		/// Fields are reset before the instance goes back into the pool, so it is clean before
		/// another Get can reserve it. The caller must drop its reference afterwards.
		/// </summary>
		public override void Release()
		{
			base.Release();
			sPool.Release((TEvent) this);
		}

		protected override void OnEventReleased()
		{
			base.OnEventReleased();
		}
	}

	public class UIClickEvent : UIEvent<UIClickEvent>
	{
		/// <summary>
		/// Right and Middle map to RightClick and MiddleClick; any other button value, not only
		/// Left, ends up as LeftClick.
		/// </summary>
		public static UIClickEvent Get(UIComponent owner, PointerEventData.InputButton button)
		{
			UIClickEvent clickEvent = Reserve();

			if (button == PointerEventData.InputButton.Right)
			{
				clickEvent.mType = EventType.RightClick;
			}
			else if (button == PointerEventData.InputButton.Middle)
			{
				clickEvent.mType = EventType.MiddleClick;
			}
			else
			{ // assume left, which is what button must be equal to at this point
				clickEvent.mType = EventType.LeftClick;
			}

			clickEvent.Owner = owner;

			return clickEvent;
		}
	}

	public class UIDoubleClickEvent : UIEvent<UIDoubleClickEvent>
	{
		public static UIDoubleClickEvent Get(UIComponent owner)
		{
			UIDoubleClickEvent clickEvent = Reserve();

			clickEvent.mType = EventType.DoubleLeftClick;
			clickEvent.Owner = owner;

			return clickEvent;
		}
	}

	public class UIMouseOverEvent : UIEvent<UIMouseOverEvent>
	{
		public static UIMouseOverEvent Get(UIComponent owner)
		{
			UIMouseOverEvent overEvent = Reserve();

			overEvent.mType = EventType.MouseOver;
			overEvent.Owner = owner;

			return overEvent;
		}
	}

	public class UIMouseOutEvent : UIEvent<UIMouseOutEvent>
	{
		public static UIMouseOutEvent Get(UIComponent owner)
		{
			UIMouseOutEvent outEvent = Reserve();

			outEvent.mType = EventType.MouseOut;
			outEvent.Owner = owner;

			return outEvent;
		}
	}

	public class UIMouseUpEvent : UIEvent<UIMouseUpEvent>
	{
		/// <summary>
		/// Pointer data from the input event. It is cleared on release so a pooled instance does
		/// not keep it reachable.
		/// </summary>
		public PointerEventData Data;

		public static UIMouseUpEvent Get(UIComponent owner, PointerEventData data)
		{
			UIMouseUpEvent upEvent = Reserve();

			upEvent.mType = EventType.MouseUp;
			upEvent.Owner = owner;
			upEvent.Data  = data;

			return upEvent;
		}

		protected override void OnEventReleased()
		{
			base.OnEventReleased();

			Data = null;
		}
	}

	public class UIMouseDownEvent : UIEvent<UIMouseDownEvent>
	{
		public PointerEventData Data;

		public static UIMouseDownEvent Get(UIComponent owner, PointerEventData data)
		{
			UIMouseDownEvent downEvent = Reserve();

			downEvent.mType = EventType.MouseDown;
			downEvent.Owner = owner;
			downEvent.Data  = data;

			return downEvent;
		}

		protected override void OnEventReleased()
		{
			base.OnEventReleased();

			Data = null;
		}
	}

	public class UIChangeEvent : UIEvent<UIChangeEvent>
	{
		/// <summary>
		/// Initial and Current are not reset on release, since this class has no OnEventReleased
		/// override; Get always overwrites both.
		/// </summary>
		public double Initial;
		public double Current;

		public static UIChangeEvent Get(UIComponent owner, double initial, double current)
		{
			UIChangeEvent changeEvent = Reserve();

			changeEvent.mType   = EventType.Change;
			changeEvent.Owner   = owner;
			changeEvent.Initial = initial;
			changeEvent.Current = current;

			return changeEvent;
		}
	}

	public class UISubmitEvent : UIEvent<UISubmitEvent>
	{
		public static UISubmitEvent Get(UIComponent owner)
		{
			UISubmitEvent submitEvent = Reserve();

			submitEvent.mType = EventType.Submit;
			submitEvent.Owner = owner;

			return submitEvent;
		}
	}

	public class UISelectEvent : UIEvent<UISelectEvent>
	{
		public static UISelectEvent Get(UIComponent owner)
		{
			UISelectEvent selectEvent = Reserve();

			selectEvent.mType = EventType.Select;
			selectEvent.Owner = owner;

			return selectEvent;
		}
	}

	public class UIBeginDragEvent : UIEvent<UIBeginDragEvent>
	{
		public PointerEventData Data;

		public static UIBeginDragEvent Get(UIComponent owner, PointerEventData data)
		{
			UIBeginDragEvent beginDragEvent = Reserve();

			beginDragEvent.mType = EventType.BeginDrag;
			beginDragEvent.Owner = owner;
			beginDragEvent.Data  = data;

			return beginDragEvent;
		}

		protected override void OnEventReleased()
		{
			base.OnEventReleased();

			Data = null;
		}
	}

	public class UIDragEvent : UIEvent<UIDragEvent>
	{
		public PointerEventData Data;

		public static UIDragEvent Get(UIComponent owner, PointerEventData data)
		{
			UIDragEvent dragEvent = Reserve();

			dragEvent.mType = EventType.Drag;
			dragEvent.Owner = owner;
			dragEvent.Data  = data;

			return dragEvent;
		}

		protected override void OnEventReleased()
		{
			base.OnEventReleased();

			Data = null;
		}
	}

	public class UIEndDragEvent : UIEvent<UIEndDragEvent>
	{
		public PointerEventData Data;

		public static UIEndDragEvent Get(UIComponent owner, PointerEventData data)
		{
			UIEndDragEvent endDragEvent = Reserve();

			endDragEvent.mType = EventType.EndDrag;
			endDragEvent.Owner = owner;
			endDragEvent.Data  = data;

			return endDragEvent;
		}

		protected override void OnEventReleased()
		{
			base.OnEventReleased();

			Data = null;
		}
	}

	/// <summary>
	/// Uses ComponentEnabled, a different kind from GameObjectOnEnable used by UIOnEnableEvent;
	/// each class also has its own pool.
	/// </summary>
	public class UIEnabledEvent : UIEvent<UIEnabledEvent>
	{
		public static UIEnabledEvent Get(UIComponent owner)
		{
			UIEnabledEvent enabledEvent = Reserve();

			enabledEvent.mType = EventType.ComponentEnabled;
			enabledEvent.Owner = owner;

			return enabledEvent;
		}
	}

	public class UIDisabledEvent : UIEvent<UIDisabledEvent>
	{
		public static UIDisabledEvent Get(UIComponent owner)
		{
			UIDisabledEvent disabledEvent = Reserve();

			disabledEvent.mType = EventType.ComponentDisabled;
			disabledEvent.Owner = owner;

			return disabledEvent;
		}
	}

	public class UIShowEvent : UIEvent<UIShowEvent>
	{
		public static UIShowEvent Get(UIComponent owner)
		{
			UIShowEvent showEvent = Reserve();

			showEvent.mType = EventType.Show;
			showEvent.Owner = owner;

			return showEvent;
		}
	}

	public class UIHideEvent : UIEvent<UIHideEvent>
	{
		public static UIHideEvent Get(UIComponent owner)
		{
			UIHideEvent hideEvent = Reserve();

			hideEvent.mType = EventType.Hide;
			hideEvent.Owner = owner;

			return hideEvent;
		}
	}

	/// <summary>
	/// Uses GameObjectOnEnable, a separate kind from UIEnabledEvent's ComponentEnabled.
	/// </summary>
	public class UIOnEnableEvent : UIEvent<UIOnEnableEvent>
	{
		public static UIOnEnableEvent Get(UIComponent owner)
		{
			UIOnEnableEvent enabledEvent = Reserve();

			enabledEvent.mType = EventType.GameObjectOnEnable;
			enabledEvent.Owner = owner;

			return enabledEvent;
		}
	}

	public class UIOnDisableEvent : UIEvent<UIOnDisableEvent>
	{
		public static UIOnDisableEvent Get(UIComponent owner)
		{
			UIOnDisableEvent disabledEvent = Reserve();

			disabledEvent.mType = EventType.GameObjectOnDisable;
			disabledEvent.Owner = owner;

			return disabledEvent;
		}
	}
}
