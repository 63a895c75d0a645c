/*
 * Scrollbar widget whose position m_Value runs from 0 with the thumb at the top to 1 at the
 * bottom. Arrow presses, track presses, thumb drags and mouse-wheel input all feed Scroll, which
 * clamps the value, lets the attached IScrollable adjust it and fires UIOnScrollEvent. Update runs
 * the press-and-hold repeat through mTimer, sizes and places the thumb from the IScrollable's page
 * and item counts, shows or hides the parts, and fires UIScrollEndEvent when the bottom is
 * reached. Initialize wires the button events, so it must run before input arrives. Horizontal
 * layout is the vertical one rotated a quarter turn.
 */
using System;
using Carbon.Core.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Carbon.UI.Unity
{
	[RequireComponent(typeof(UnityEngine.UI.LayoutElement))]
	public class UIScrollBar : UIWidgetComponent, IScrollHandler
    {
        public enum ScrollOrientation { Vertical, Horizontal }

        /// <summary>
        /// Shared buffer for GetWorldCorners, reused by every instance so that corner lookups don't
        /// allocate.
        /// </summary>
        private static Vector3[] sWorldPositionArray = new Vector3[4];
        [SerializeField, LinkedProperty(nameof(Orientation))] private ScrollOrientation m_Orientation = ScrollOrientation.Vertical;
        [SerializeField] private UIButton m_UpArrow;
        [SerializeField] private UIButton m_DownArrow;
        [SerializeField] private UIButton m_Thumb;
        [SerializeField] private UIButton m_Track;
        [Range(0f, 1f), SerializeField] private float m_Value;
        [SerializeField] private float m_DragDeadZone = 0f;
        [SerializeField] private bool m_CustomMaximumPageChangePerDrag = false;
        [SerializeField] private int m_MaximumPageChangePerDrag = 1;
        [Tooltip("If set false, it will calculate the mouse modifier speed for scrollbar automatically")]
        [SerializeField] private bool m_DisableAutoModifierValue;
        [SerializeField] private float m_MouseMoveModifier = 25f;

        /// <summary>
        /// A held arrow first repeats after kRepeatDelay seconds and then every kRepeatInterval
        /// seconds; track presses repeat at kRepeatInterval from the start.
        /// </summary>
        private const float kRepeatDelay = 2f;
        private const float kRepeatInterval = 0.25f;
        private const float kMaxValue = 1f;
        /// <summary>
        /// UpdateModifierValue auto-tunes the drag speed only for thumbs shorter than
        /// kMaxThumbHeight.
        /// </summary>
        private const float kMaxThumbHeight = 160f;
        private const int kMaximumPageChangePerDrag = 100;
        /// <summary>
        /// Coefficients of the quadratic in UpdateModifierValue that turns thumb height into
        /// m_MouseMoveModifier.
        /// </summary>
        private const float kQuadConstant = 0.003547174f;
        private const float kLinearConstant = -0.87126714f;
        private const float kConstant = 58.374104f;

        private float mTimer;
        /// <summary>
        /// Sign of the last track press: 1 for the side towards the value 1, -1 for the side
        /// towards 0, and 0 on the thumb.
        /// </summary>
        private int mTrackDirection;
        private Vector2 mThumbBeginDragLocalPosition;
        private Camera mCurrentEventCamera;
        /// <summary>
        /// Drag distance not yet turned into whole scroll steps; the remainder carries into the
        /// next drag event.
        /// </summary>
        private float mCumulativeDragMove = 0f;
        /// <summary>
        /// Whether the value was at the maximum in the last frame, so UIScrollEndEvent fires once
        /// per arrival at the end.
        /// </summary>
        private bool mScrollEndFired;

        public float Value => m_Value;

        public float TrackHeight => m_Track.RectTransform.rect.height;
        public float ThumbHeight => m_Thumb.RectTransform.rect.height;
        public float DragDeadZone
        {
            get => m_DragDeadZone;
            set
            {
                m_DragDeadZone = value;
            }
        }

        /// <summary>
        /// Reads and writes m_CustomMaximumPageChangePerDrag, which selects the capped whole-step
        /// branch in OnThumbMouseDrag.
        /// </summary>
        public bool DragPageMoveOncePerDrag
        {
            get => m_CustomMaximumPageChangePerDrag;
            set
            {
                m_CustomMaximumPageChangePerDrag = value;
            }
        }

        public float MouseMoveModifier
        {
            get => m_MouseMoveModifier;
            set
            {
                m_MouseMoveModifier = value;
            }
        }

        public UIButton Track => m_Track;
        public IScrollable Scrollable { get; set; }

        [DataBindable]
        public ScrollOrientation Orientation
        {
            get => m_Orientation;
            set
            {
                m_Orientation = value;
                // Horizontal is a 90 degree turn about z, so every size and position computed
                // elsewhere stays in the vertical frame and uses heights.
                transform.rotation = m_Orientation == ScrollOrientation.Vertical ? Quaternion.Euler(Vector3.zero) : Quaternion.Euler(0f, 0f, 90f);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            m_UpArrow.RegisterEvent(UIEvent.EventType.MouseDown, OnUpArrowMouseDown);
            m_DownArrow.RegisterEvent(UIEvent.EventType.MouseDown, OnDownArrowMouseDown);
            m_Track.RegisterEvent(UIEvent.EventType.MouseDown, OnTrackMouseDown);
            m_Thumb.RegisterEvent(UIEvent.EventType.BeginDrag, OnThumbMouseBeginDrag);
            m_Thumb.RegisterEvent(UIEvent.EventType.Drag, OnThumbMouseDrag);
            m_Thumb.RegisterEvent(UIEvent.EventType.EndDrag, OnThumbMouseEndDrag);
        }

        protected virtual void Update()
        {
            // Refreshed every frame, so the drag handler compares the pointer with where it was at
            // the latest Update rather than at the start of the drag.
            mThumbBeginDragLocalPosition = m_Thumb.RectTransform.InverseTransformPoint(Input.mousePosition);
            // Held buttons wait while the timer runs. Once it expires, the first matching held
            // button scrolls and restarts the timer, which produces the repeat while the mouse
            // stays down.
            if (mTimer > 0f)
            {
                mTimer -= Time.deltaTime;
            }
            else if (m_UpArrow.MouseOver && m_UpArrow.MouseDownState())
            {
                mTimer = kRepeatInterval;
                ScrollByItem(-1);
            }
            else if (m_DownArrow.MouseOver && m_DownArrow.MouseDownState())
            {
                mTimer = kRepeatInterval;
                ScrollByItem(1);
            }
            else if (m_Track.MouseDownState())
            {
                // Vertical repeats recompute the side each time, so paging stops once the thumb
                // reaches the pointer and the direction becomes 0.
                if (m_Orientation == ScrollOrientation.Vertical)
                {
                    mTrackDirection = GetTrackDirectionForScreenPosition(Input.mousePosition);
                    if (mTrackDirection != 0)
                    {
                        mTimer = kRepeatInterval;
                        ScrollByPage(mTrackDirection);
                    }
                }
                else if (m_Orientation == ScrollOrientation.Horizontal && mCurrentEventCamera != null &&
                            Mathf.Sign(mTrackDirection) == Mathf.Sign(Input.mousePosition.x - mCurrentEventCamera.WorldToScreenPoint(m_Thumb.RectTransform.position).x))
                {
                    // Horizontal repeats keep the direction of the original press and continue
                    // only while the pointer stays on that side of the thumb's centre on screen.
                    mTimer = kRepeatInterval;
                    ScrollByPage(mTrackDirection);
                }
            }

            if(Scrollable != null)
            {
                float thumbWidth = m_Thumb.RectTransform.sizeDelta.x;
                // Thumb length is the visible share of the list: a track of 300 with 10 items per
                // page and 40 items gives 75. Max(1, ItemCount) keeps an empty list from dividing
                // by zero, and the thumb is never shorter than it is wide.
                float thumbHeight = TrackHeight * (Scrollable.ItemsPerPage / Mathf.Max(1f, Scrollable.ItemCount));
                m_Thumb.RectTransform.sizeDelta = new Vector2(thumbWidth, Mathf.Max(thumbWidth, thumbHeight));

                // Thumb offset is free travel times value: with a track of 300 and a thumb of 75,
                // a value of 0.5 places the thumb 112.5 below the top.
                m_Thumb.RectTransform.anchoredPosition = Vector2.up * -((TrackHeight - ThumbHeight) * m_Value);

                m_UpArrow.gameObject.SetActiveExt(Scrollable.ScrollActive);
                m_DownArrow.gameObject.SetActiveExt(Scrollable.ScrollActive);
                m_Track.gameObject.SetActiveExt(Scrollable.ScrollActive);
                m_Thumb.gameObject.SetActiveExt(Scrollable.ScrollActive);
            }

            // Clamp01 returns exactly 1 when a scroll overshoots, so the equality test catches the
            // end. mScrollEndFired holds the event back until the value leaves 1 and comes back.
            if(m_Value == kMaxValue && !mScrollEndFired)
            {
                FireEvent(UIScrollEndEvent.Get(this));
            }
            mScrollEndFired = m_Value == kMaxValue;
        }

        public void ResetScroll(UIEvent uiEvent)
        {
            ResetScroll();
        }

        public void ResetScroll()
        {
            m_Value = 0f;
            Scroll(0f);
        }

        private void OnUpArrowMouseDown(UIEvent uiEvent)
        {
            if (!m_UpArrow.MouseDownState())
                return;

            ScrollByItem(-1);
            // The longer first delay makes a single click move one step before the auto-repeat in
            // Update starts.
            mTimer = kRepeatDelay;
        }

        private void OnDownArrowMouseDown(UIEvent uiEvent)
        {
            if (!m_DownArrow.MouseDownState())
                return;

            ScrollByItem(1);
            mTimer = kRepeatDelay;
        }

        private void OnTrackMouseDown(UIEvent uiEvent)
        {
            if (!m_Track.MouseDownState())
                return;

            UIMouseDownEvent mde = uiEvent as UIMouseDownEvent;
            // The press camera is kept so that later repeats in Update can project the thumb's
            // world corners to the screen.
            mCurrentEventCamera = mde.Data.pressEventCamera;
            mTrackDirection = GetTrackDirectionForScreenPosition(mde.Data.position);
            ScrollByPage(mTrackDirection);
            mTimer = kRepeatInterval;
        }

        private int GetTrackDirectionForScreenPosition(Vector2 screenPosition)
        {
            // Without a stored camera no side can be decided, so no paging happens.
            if (mCurrentEventCamera == null)
                return 0;
            m_Thumb.RectTransform.GetWorldCorners(sWorldPositionArray);
            if (m_Orientation == ScrollOrientation.Horizontal)
            {
                // Turned a quarter to the left, the thumb's corners [0] and [1] lie on its right and left edges.
                if (mCurrentEventCamera.WorldToScreenPoint(sWorldPositionArray[0]).x < screenPosition.x)
                    return 1;
                else if (mCurrentEventCamera.WorldToScreenPoint(sWorldPositionArray[1]).x > screenPosition.x)
                    return -1;
                else
                    return 0;
            }
            // GetWorldCorners gives bottom-left and then top-left first. A pointer below the
            // thumb's bottom edge pages towards 1, and a pointer above its top edge pages towards
            // 0.
            if (mCurrentEventCamera.WorldToScreenPoint(sWorldPositionArray[0]).y > screenPosition.y)
                return 1;
            else if (mCurrentEventCamera.WorldToScreenPoint(sWorldPositionArray[1]).y < screenPosition.y)
                return -1;
            else
                return 0;
        }

        private void OnThumbMouseBeginDrag(UIEvent uiEvent)
        {
            if (!m_Thumb.MouseDownState())
                return;

            UIBeginDragEvent beginDragEvent = uiEvent as UIBeginDragEvent;
            UpdateModifierValue();
            mThumbBeginDragLocalPosition = m_Thumb.RectTransform.InverseTransformPoint(beginDragEvent.Data.position);
        }

        private void OnThumbMouseDrag(UIEvent uiEvent)
        {
            if (!m_Thumb.MouseDownState())
                return;

            UIDragEvent dragEvent = uiEvent as UIDragEvent;
            Vector2 delta = dragEvent.Data.delta;
            Vector2 position = m_Thumb.RectTransform.InverseTransformPoint(dragEvent.Data.position);

            // oneScrollHeight is the thumb travel per scroll step: a free travel of 225 over 40
            // steps gives 5.625.
            float scrollStepCount = Scrollable != null ? Mathf.Ceil(Scrollable.ItemCount / Scrollable.ItemsPerScroll) : 1f;
            float oneScrollHeight = (TrackHeight - ThumbHeight) / scrollStepCount;
            float mouseMove = 0f;
            if(m_Orientation == ScrollOrientation.Vertical)
            {
                // A frame's delta counts only when it points the same way as the pointer's offset
                // from the reference position. Dragging up gives a positive delta.y but must lower
                // the value, hence the negation.
                if(Mathf.Sign(delta.y) == Mathf.Sign(position.y - mThumbBeginDragLocalPosition.y))
                    mouseMove = -delta.y;
            }
            else if (m_Orientation == ScrollOrientation.Horizontal && Mathf.Sign(delta.x) == Mathf.Sign(mThumbBeginDragLocalPosition.y - position.y))
            {
                mouseMove = delta.x;
            }

            // Ignore moves inside the dead zone
            if(Mathf.Abs(m_DragDeadZone) > Mathf.Abs(mouseMove))
                mouseMove = 0f;

            // Adjust to approximately correct speed
            mouseMove = mouseMove * m_MouseMoveModifier * ThumbHeight * 0.001f;

            // How many scroll items we want to scroll
            mCumulativeDragMove += mouseMove;

            // Speed scaling example: a 10 pixel delta with modifier 25 and thumb 75 adds 10 × 25 ×
            // 75 × 0.001 = 18.75 to the accumulated move.
            if(mCumulativeDragMove != 0f)
            {
                // Without an IScrollable the move is applied as a share of the free track length,
                // and nothing is carried over.
                if (Scrollable == null)
                {
                    Scroll(mCumulativeDragMove / (TrackHeight - ThumbHeight));
                    mCumulativeDragMove = 0f;
                }
                else
                {
                    if (mCumulativeDragMove < 0f)
                    {
                        // Capped mode rounds towards zero to whole steps: -18.75 over steps of
                        // 5.625 is -3.33, so the thumb moves three steps up (if the cap allows)
                        // and -1.875 stays in mCumulativeDragMove.
                        if (m_CustomMaximumPageChangePerDrag)
                        {
                            // Scroll either max step amount or with minimum 1f speed downwards
                            ScrollByItem(Mathf.Max(-Mathf.Abs(m_MaximumPageChangePerDrag), Mathf.Ceil(mCumulativeDragMove / oneScrollHeight)));
                            mCumulativeDragMove = ((mCumulativeDragMove / oneScrollHeight) - Mathf.Ceil(mCumulativeDragMove / oneScrollHeight)) * oneScrollHeight;
                        }
                        else
                        {
                            // How many full scrolls we can take full weight of cumulative move
                            ScrollByItem(Mathf.Min(-1, mCumulativeDragMove / Scrollable.ItemsPerScroll));
                            // The uncapped call above moves by the unrounded accumulated amount
                            // over ItemsPerScroll, at least one step. The carried remainder is
                            // still the fractional step measured in oneScrollHeight.
                            mCumulativeDragMove = ((mCumulativeDragMove / oneScrollHeight) - Mathf.Ceil(mCumulativeDragMove / oneScrollHeight)) * oneScrollHeight;
                        }
                    }
                    else
                    {
                        // Downward drags use the same rounding towards zero, with Floor and the
                        // positive cap.
                        if (m_CustomMaximumPageChangePerDrag)
                        {
                            // Scroll either max step amount or with minimum 1f speed upwards
                            ScrollByItem(Mathf.Min(Mathf.Abs(m_MaximumPageChangePerDrag), Mathf.Floor(mCumulativeDragMove / oneScrollHeight)));
                            mCumulativeDragMove = ((mCumulativeDragMove / oneScrollHeight) - Mathf.Floor(mCumulativeDragMove / oneScrollHeight)) * oneScrollHeight;
                        }
                        else
                        {
                            // How many full scrolls we can take full weight of cumulative move
                            ScrollByItem(Mathf.Max(1, mCumulativeDragMove / Scrollable.ItemsPerScroll));
                            mCumulativeDragMove = ((mCumulativeDragMove / oneScrollHeight) - Mathf.Floor(mCumulativeDragMove / oneScrollHeight)) * oneScrollHeight;
                        }
                    }
                }
            }
        }

        private void OnThumbMouseEndDrag(UIEvent uiEvent)
        {
            if (!m_Thumb.MouseDownState())
                return;
            
            // Not sure how to set mThumbBeginDragLocalPosition properly, this is quick and dirty fix after releasing the scrollbar handle it doesn't immediately snap back
            mThumbBeginDragLocalPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        private void Scroll(float amount)
        {
            float prevValue = m_Value;
            // The value is clamped both before and after IScrollable.Scroll, which can return an
            // adjusted position. Without an IScrollable the value still moves, but no
            // UIOnScrollEvent is fired.
            m_Value = Mathf.Clamp01(m_Value + amount);

            if (Scrollable != null)
            {
                m_Value = Mathf.Clamp01(Scrollable.Scroll(m_Value));
                FireEvent(UIOnScrollEvent.Get(this, prevValue, m_Value));
            }
        }

        private void ScrollByPage(float pageCount)
        {
            if (Scrollable != null)
            {
                // One page is ItemsPerPage out of ItemCount: 10 of 40 moves the value by 0.25.
                Scroll((Scrollable.ItemsPerPage * pageCount) / Scrollable.ItemCount);
            }
        }

        private void ScrollByItem(float scrollCount)
        {
            if (Scrollable != null)
            {
                // One step is ItemsPerScroll out of ItemCount: 1 of 40 moves the value by 0.025.
                Scroll((1f / Scrollable.ItemCount) * scrollCount * Scrollable.ItemsPerScroll);
            }
        }

        public void ScrollTo(float amount)
        {
            // Zeroing first turns the relative Scroll into an absolute position, still clamped to
            // 0..1.
            m_Value = 0f;
            Scroll(amount);
        }

        public void ScrollToItem(int item)
        {
            // The target is counted in scroll steps from the top: item 8 with 40 items and
            // ItemsPerScroll 1 gives 0.2.
            m_Value = 0f;
            ScrollByItem(item);
        }

        public void UpdateModifierValue()
        {
            // Called at each drag start. Inside the height window it turns on the capped mode,
            // which then stays on for later drags, and sets the speed from the quadratic. A thumb
            // of 100 gives about 35.47 - 87.13 + 58.37 = 6.72.
            if(!m_DisableAutoModifierValue && ThumbHeight > 0f && ThumbHeight < kMaxThumbHeight)
            {
                m_CustomMaximumPageChangePerDrag = true;
                m_MaximumPageChangePerDrag = kMaximumPageChangePerDrag;
                m_MouseMoveModifier = kQuadConstant * ThumbHeight * ThumbHeight + kLinearConstant * ThumbHeight + kConstant;
            }
        }

        public void OnScroll(PointerEventData eventData)
        {
            // A positive wheel delta.y gives negative steps, which move the value towards 0, at
            // one step per unit of delta.
            ScrollByItem(-eventData.scrollDelta.y);
        }
    }
}
