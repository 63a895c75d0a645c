/*
 * Adds pointer press tracking, selection and an animator state to a styleable widget. Pointer down
 * and up record which button is held in m_MouseDownType and fire mouse events. Each Update turns
 * the disabled, selected, hover, drag and press conditions into one of the eight State values,
 * writes it to the animator's "state" integer, and fires an escape event when Escape is pressed.
 * Selected fires a select or deselect event on change, and a select event fires again at
 * Initialize and when new UI data is bound while selected.
 */
using Carbon.Core.Pipeline;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Carbon.UI.Unity
{
    public abstract class UISelectableComponent<T> : UIStyleableComponent<T>, IPointerDownHandler, IPointerUpHandler 
                                                                               where T : UIStyle
    {
        private static readonly int                          kStateHash      = Animator.StringToHash("state");
        
        /// <summary>
        /// Each selected state is its plain state plus 4; for example, SelectedOver (5) is Over (1)
        /// with selection on.
        /// </summary>
        public enum State
        {
            Up                  = 0,
            Over                = 1,
            Down                = 2,
            Disabled            = 3,
            SelectedUp          = 4,
            SelectedOver        = 5,
            SelectedDown        = 6,
            SelectedDisabled    = 7
        }

        public struct MouseDownType
        {
            public bool                     MouseDown;
            public PointerEventData.InputButton InputButton;

            public MouseDownType(bool mouseDown, PointerEventData.InputButton inputButton)
            {
                MouseDown                   = mouseDown;
                InputButton                 = inputButton;
            }
        }

		[UIComponentEditorExcluded, SerializeField, LinkedProperty("Selected")]
		protected bool m_Selected;

        [SerializeField, LinkedProperty("Clickable")]
        protected bool m_Clickable = true;

        [Tooltip("Only respond  left click for mouse input if true")]
        [SerializeField, LinkedProperty("RespondLeftClickOnly")]
        protected bool m_RespondLeftClickOnly = true;

        [Tooltip("Invert the mouse input(left-right click)")]
        [SerializeField, LinkedProperty("InvertMouseInput")]
        protected bool m_InvertMouseInput = false;

        [DataBindable]
        public bool Selected
        {
            get => m_Selected;
            set
            {
                if (m_Selected != value)
                {
                    m_Selected = value;
                    if (m_Selected) {
                        FireEvent(UISelectEvent.Get(this));
                    }
                    else {
                        FireEvent(UIDeselectEvent.Get(this));   
                    }
                }
            }
        }

        [DataBindable]
        public bool Clickable
        {
            get => m_Clickable;
            set
            {
                if (m_Clickable != value)
                {
                    m_Clickable                     = value;
                    // Turning Clickable off also drops a held press so the animator leaves Down;
                    // turning it back on never restores the press.
                    m_MouseDownType.MouseDown       = m_MouseDownType.MouseDown && m_Clickable;
                }
            }
        }

        [DataBindable]
        public bool RespondLeftClickOnly
        {
            get => m_RespondLeftClickOnly;
            set
            {
                if (m_RespondLeftClickOnly != value)
                {
                    m_RespondLeftClickOnly = value;
                }
            }
        }

        [DataBindable]
        public bool InvertMouseInput
        {
            get => m_InvertMouseInput;
            set
            {
                if (m_InvertMouseInput != value)
                {
                    m_InvertMouseInput = value;
                }
            }
        }

        public MouseDownType MouseDown_Type
        {
            get => m_MouseDownType;
            set
            {
                // Assigns only when the pressed flag or the button differs.
                if (m_MouseDownType.MouseDown != value.MouseDown || m_MouseDownType.InputButton != value.InputButton)
                {
                    m_MouseDownType = value;
                }
            }
        }

        /// <summary>
        /// Reset to default by OnDisable and OnPointerUp, which clears both the flag and the
        /// button.
        /// </summary>
        public MouseDownType                                                  m_MouseDownType;
        private bool                                                          mReadiedAnimator ;

        protected override void OnDisable()
        {
            base.OnDisable();
            // Clears a press that was in progress when the component was disabled, so re-enabling
            // does not start in a pressed state.
            m_MouseDownType = default;
        }

        protected override void Start() {
            base.Start();
            // Until Start has run, OnEnable leaves the animator alone; only later enables apply
            // the state at once.
            mReadiedAnimator = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Without an assigned animator, uses the first direct child that has one; deeper
            // descendants are not searched.
            if (m_Animator == null) {
                for (int i = 0; i < transform.childCount; i++) {
                    m_Animator = transform.GetChild(i).GetComponent<Animator>();
                    if (m_Animator != null) {
                        break;
                    }
                }
            }

            if (m_Animator != null && m_Animator.enabled && mReadiedAnimator && Application.isPlaying && m_Animator.gameObject.activeInHierarchy)
            {
                UpdateAnimationState();
                // Evaluates the animator with zero elapsed time so the new state shows immediately
                // instead of on the next frame.
                m_Animator.Update(0F);
            }
        }

        protected virtual void Update()
        {
            if (m_Animator != null && m_Animator.gameObject.activeInHierarchy)
            {
                UpdateAnimationState();
            }

            // Fires on every updating instance, whatever its focus or selection.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                FireEvent(UIEscapeKeyDownEvent.Get(this));
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            if(m_Selected) {
                FireEvent(UISelectEvent.Get(this));
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData) {
            // A non-clickable component ignores the press entirely: its state does not change and
            // no event fires.
            if (!m_Clickable)
            {
                return;
            }
            m_MouseDownType.MouseDown = true;
            m_MouseDownType.InputButton = eventData.button;
            FireEvent(UIMouseDownEvent.Get(this, eventData));
        }

        public virtual void OnPointerUp(PointerEventData eventData) {
            if (!m_Clickable)
            {
                return;
            }
            // Release resets both the flag and the button, even when the press came from a
            // different button.
            m_MouseDownType = default;
            FireEvent(UIMouseUpEvent.Get(this, eventData));
        }

        private void UpdateAnimationState()
        {
            if (m_Animator == null || !Application.isPlaying)
                return;

            // Dragging while pressed takes priority over hover, and off the component a held press
            // shows Over instead of Down. Example: selected, hovered, no drag, and the left button
            // held with RespondLeftClickOnly on gives SelectedDown (6); moving the cursor off
            // gives SelectedOver (5).
            if (!m_Disabled)
            {
                if (Dragging && MouseDownState())
                {
                    m_Animator.SetInteger(kStateHash, m_Selected ? (int)State.SelectedDown : (int)State.Down);
                    return;
                }

                if (MouseOver && !sDragging)
                {
                    m_Animator.SetInteger(kStateHash,
                                          MouseDownState()
                                              ? m_Selected ? (int)State.SelectedDown : (int)State.Down
                                              : m_Selected ? (int)State.SelectedOver : (int)State.Over);
                }
                else
                {
                    m_Animator.SetInteger(kStateHash,
                                          MouseDownState()
                                              ? m_Selected ? (int)State.SelectedOver : (int)State.Over
                                              : m_Selected ? (int)State.SelectedUp : (int)State.Up);

                }
            }
            else
            {
                m_Animator.SetInteger(kStateHash, m_Selected ? (int)State.SelectedDisabled : (int)State.Disabled);
            }
        }

        public bool MouseDownState()
        {
            if (!m_MouseDownType.MouseDown) {
                return false;
            }

            // With left-only on, a press counts only for the left button, or only for the right
            // one when InvertMouseInput is set, so a middle-button press never counts. Otherwise
            // any held button counts.
            if (m_RespondLeftClickOnly)
            {
                return InvertMouseInput ? m_MouseDownType.InputButton == PointerEventData.InputButton.Right : 
                                          m_MouseDownType.InputButton == PointerEventData.InputButton.Left;
            }

            return m_MouseDownType.MouseDown;
        }

        public override void SetUIData(UIData data) {
            // The previous binding is read before base.SetUIData runs, so a select event fires
            // only when a different data object arrives while selected.
            var previousData = UIDataBinder.Instance.GetData(this);
            base.SetUIData(data);
            if (m_Selected && data != previousData) {
                FireEvent(UISelectEvent.Get(this));
            }
        }
    }
}
