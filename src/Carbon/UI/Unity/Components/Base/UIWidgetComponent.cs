/*
 * Base class for canvas widgets. It tracks pointer hover and drag state from Unity's event system
 * and passes each change on as a UI event through FireEvent. Enter and exit set MouseOver. The
 * drag callbacks set Dragging and sDragging and fire drag events only while m_Draggable is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Carbon.UI.Unity
{
    public abstract class UIWidgetComponent : UIComponent, IPointerEnterHandler, IPointerExitHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        #region Fields

        private RectTransform mRectTransform;

        #endregion

        #region Properties

        #region UIComponent

        public RectTransform RectTransform
        {
            // The RectTransform is looked up on first access and cached after that.
            get { return mRectTransform ?? (mRectTransform = GetComponent<RectTransform>()); }
        }

        public RectTransform ParentRectTransform
        {
            // Null when there is no parent component or when the parent is not a
            // UIWidgetComponent.
            get { return (ParentComponent as UIWidgetComponent)?.RectTransform; }
        }

        public override bool IsCanvasElement
        {
            get { return RectTransform != null; }
        }

        #endregion

        #endregion

        #region IPointerEnterHandler

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            MouseOver = true;
            FireEvent(UIMouseOverEvent.Get(this));
        }

        #endregion

        #region IPointerExitHandler

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            MouseOver = false;
            FireEvent(UIMouseOutEvent.Get(this));
        }

        #endregion

        #region IBeginDragHandler

        /// <summary>
        /// Begin and end each check m_Draggable separately. Both flags are cleared only by an
        /// end-drag that arrives while dragging is still allowed.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (m_Draggable)
            {
                Dragging = true;
                sDragging = true;
                FireEvent(UIBeginDragEvent.Get(this, eventData));
            }
        }

        #endregion

        #region IDragHandler

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Draggable)
            {
                FireEvent(UIDragEvent.Get(this, eventData));
            }
        }

        #endregion

        #region IEndDragHandler

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (m_Draggable)
            {
                Dragging = false;
                sDragging = false;
                FireEvent(UIEndDragEvent.Get(this, eventData));
            }
        }

        #endregion
    }
}
