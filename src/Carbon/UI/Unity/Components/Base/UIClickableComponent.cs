/*
 * Turns pointer down and up on a widget into mouse-down, mouse-up, click and double-click events,
 * all gated by the Clickable flag. OnPointerDown sets MouseDown. OnPointerUp calls Click only if
 * the press began here and the pointer is still over the widget, then clears MouseDown. Click uses
 * a half-second window to tell a left double click from a single one. When an Animator is
 * assigned, a coroutine copies MouseDown, MouseOver and Clickable into it every frame.
 */
using System.Collections;
using Carbon.Core.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Carbon.UI.Unity
{
    public class UIClickableComponent : UIWidgetComponent, IPointerDownHandler, IPointerUpHandler
    {
        #region Fields

        private const float kDoubleClickTime = 0.5f;

        /// <summary>
        /// The Time.time before which another left click counts as a double click. Since Time.time
        /// is never negative, 0 means no first click is waiting.
        /// </summary>
        private float mDoubleClickTimeout;

        [SerializeField]
        [LinkedProperty("Clickable")]
        protected bool m_Clickable = true;

        [SerializeField]
        private Animator m_Animator;

        #endregion

        #region Properties

        [DataBindable]
        public bool Clickable
        {
            get { return m_Clickable; }
            set
            {
                // Turning clickability off also drops any press in progress, so the animator and
                // readers of MouseDown stop seeing a pressed state.
                if (m_Clickable != value)
                {
                    m_Clickable = value;

                    // Update mouse down.
                    MouseDown = MouseDown && m_Clickable;
                }
            }
        }

        public bool MouseDown { get; protected set; }

        #endregion

        #region Unity

        protected override void OnEnable()
        {
            base.OnEnable();

            if (m_Animator != null)
            {
                StartCoroutine(HandleAnimatorLoop());
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            MouseDown = false;
        }

        #endregion

        #region IPointerDownHandler

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!m_Clickable)
            {
                return;
            }

            MouseDown = true;
            FireEvent(UIMouseDownEvent.Get(this, eventData));
        }

        #endregion

        #region IPointerUpHandler

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (!m_Clickable)
            {
                return;
            }

            // A click needs the press to have started here and the pointer to still be over the
            // widget on release. Releasing anywhere else only fires the mouse-up event.
            if (MouseDown && MouseOver)
            {
                Click(eventData.button);
            }

            MouseDown = false;
            FireEvent(UIMouseUpEvent.Get(this, eventData));
        }

        #endregion

        #region Methods

        public void Click(PointerEventData.InputButton button)
        {
            if (!m_Disabled)
            {
                var doubleClick = false;

                if (button == PointerEventData.InputButton.Left)
                {
                    // Double clicks are detected only when a DoubleLeftClick handler exists;
                    // otherwise every left click is single and just re-arms the window. Example: a
                    // click at Time.time 1.0 sets the timeout to 1.5. A second click at 1.3 fires
                    // a double click and resets the timeout to 0, so a third click at 1.4 is
                    // single again.
                    if (HasEvent(UIEvent.EventType.DoubleLeftClick) &&
                        Time.time < mDoubleClickTimeout)
                    {
                        doubleClick = true;
                        mDoubleClickTimeout = 0;
                    }
                    else
                    {
                        mDoubleClickTimeout = Time.time + kDoubleClickTime;
                    }
                }

                if (doubleClick)
                {
                    FireEvent(UIDoubleClickEvent.Get(this));
                }
                else
                {
                    FireEvent(UIClickEvent.Get(this, button));
                }
            }
        }

        private IEnumerator HandleAnimatorLoop()
        {
            while (true)
            {
                m_Animator.SetBool(kMouseDownHash, MouseDown);
                m_Animator.SetBool(kMouseOverHash, MouseOver);
                m_Animator.SetBool(kClickableHash, Clickable);

                yield return null;
            }
        }
        #endregion

        #region Constants

        private static readonly int kMouseDownHash = Animator.StringToHash("MouseDown");
        private static readonly int kMouseOverHash = Animator.StringToHash("MouseOver");
        private static readonly int kClickableHash = Animator.StringToHash("Clickable");

        #endregion
    }
}
