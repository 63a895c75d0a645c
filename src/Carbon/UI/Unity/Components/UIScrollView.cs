/*
 * Scrolls a content RectTransform inside this component's own rect along one axis, driven by a
 * UIScrollBar. In Initialize, a single configured bar gets a ScrollAdapter whose delegates report
 * the content length, a step of a quarter viewport, the viewport length and whether scrolling is
 * needed, and supply the action that moves the content. With both bars set neither gets an adapter
 * there, and with neither the direction becomes NotSet. ResetScrollView returns the content to its
 * start; it runs on content resize, on localization refresh and from UI events. Of the
 * localization members, only RefreshUILayout does work: no text is reported and IsUsed is false.
 */
using Carbon.Core.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Carbon.Localization.Core;
using TMPro;

namespace Carbon.UI.Unity
{
    public class UIScrollView : UIWidgetComponent, IScrollHandler, ILocalizableComponent
    {
        /// <summary>
        /// Fraction of the viewport moved by one scroll step; in a 400-unit-tall view, a step is
        /// 100 units.
        /// </summary>
        private const float                     kPagePercent             = 0.25F;
        [SerializeField] private RectTransform  m_Content;
        /// <summary>
        /// Assigned once in Initialize from m_Content, so it refers to the same RectTransform.
        /// </summary>
        private RectTransform                   m_DefaultContent;
        /// <summary>
        /// Optional component on the content; its OnResize triggers ResetScrollView.
        /// </summary>
        private IRectUpdate                     m_ContentRect;

        [SerializeField]
        [Tooltip("if not set or set in a wrong direction, it will fix in game with scrollbar set for it")]
        private ScrollDirection                 m_ScrollDirection;

        [SerializeField, Tooltip("Select None if not use vertical bar")]
        private UIScrollBar                     m_VerticalScrollBar;

        [SerializeField, Tooltip("Select None if not use horizontal bar")]
        private UIScrollBar                     m_HorizontalScrollBar;

        [SerializeField]
        private HorizontalDirection             m_HorizontalDirection;

        private bool                            m_AutoScroll = false;

        [DataBindable]
        public bool AutoScroll
        {
            get => m_AutoScroll;
            set
            {
                if (m_AutoScroll != value)
                {
                    m_AutoScroll = value;
                }
            }
        }

        [SerializeField]
        public ScrollDirection ScrollDirection
        {
            get => m_ScrollDirection;
            private set
            {
                m_ScrollDirection = value;
            }
        }

        /// <summary>
        /// Setter will reset the scroll bars!!!
        /// </summary>
        public UIScrollBar HorizontalScrollBar
        {
            get => m_HorizontalScrollBar;
            set
            {
                // Choosing a horizontal bar re-enables horizontal motion, defaulting to
                // left-to-right when the direction was Disable, and forces the bar's orientation
                // to horizontal.
                if (m_HorizontalDirection == HorizontalDirection.Disable)
                {
                    m_HorizontalDirection = HorizontalDirection.LeftToRight;
                }
                ScrollDirection = ScrollDirection.Horizontal;
                m_HorizontalScrollBar = value;
                if (m_HorizontalScrollBar.Orientation != UIScrollBar.ScrollOrientation.Horizontal)
                {
                    m_HorizontalScrollBar.Orientation = UIScrollBar.ScrollOrientation.Horizontal;
                }
            }
        }

        /// <summary>
        /// Setter will reset the scroll bars!!!
        /// </summary>
        public UIScrollBar VerticalScrollBar
        {
            get => m_VerticalScrollBar;
            set
            {
                // Choosing a vertical bar sets the horizontal direction to Disable, which makes
                // ScrollHorizontal leave the content's x position alone.
                m_HorizontalDirection = HorizontalDirection.Disable;
                ScrollDirection = ScrollDirection.Vertical;
                m_VerticalScrollBar = value;
                if (m_VerticalScrollBar.Orientation != UIScrollBar.ScrollOrientation.Vertical)
                {
                    m_VerticalScrollBar.Orientation = UIScrollBar.ScrollOrientation.Vertical;
                }
            }
        }

        public RectTransform Content { get => m_Content;}

        protected override void Initialize()
        {
            base.Initialize();
            UIService.Instance.Register<ILocalizableComponent>(this);

            if (m_Content != null)
            {
                m_ContentRect = m_Content.GetComponent<IRectUpdate>();
                m_DefaultContent = m_Content;

                if (m_ContentRect != null)
                {
                    m_ContentRect.OnResize += OnRectUpdate;
                }
            }

            // With both bars assigned, no adapter is created and the serialized direction is kept.
            if (m_HorizontalScrollBar != null && m_VerticalScrollBar != null)
                return;

            if (m_HorizontalScrollBar != null)
            {
                // Assigned through the property setter so the direction and the bar's orientation
                // are brought in line with the horizontal bar.
                HorizontalScrollBar                  = m_HorizontalScrollBar;
                m_HorizontalScrollBar.Scrollable     = new ScrollAdapter
                {
                    ItemCountFunc             = MaxScrollValueHorizontal,
                    ItemsPerScrollFunc        = ItemSizeHorizontal,
                    ItemsPerPageFunc          = PageSizeHorizontal,
                    ScrollAction              = ScrollHorizontal,
                    ScrollActiveFunc          = ScrollActiveHorizontal
                };
            }
            else if (m_VerticalScrollBar != null)
            {
                m_HorizontalDirection = HorizontalDirection.Disable;
                VerticalScrollBar                      = m_VerticalScrollBar;
                m_VerticalScrollBar.Scrollable     = new ScrollAdapter
                {
                    ItemCountFunc             = MaxScrollValueVertical,
                    ItemsPerScrollFunc        = ItemSizeVertical,
                    ItemsPerPageFunc          = PageSizeVertical,
                    ScrollAction              = ScrollVertical,
                    ScrollActiveFunc          = ScrollActiveVertical
                };
            }
            else
            {
                m_ScrollDirection = ScrollDirection.NotSet;
            }
        }

        protected override void Deinitialize()
        {
            base.Deinitialize();
            UIService.Instance.Unregister<ILocalizableComponent>(this);
            if(m_ContentRect != null) {
                m_ContentRect.OnResize -= OnRectUpdate;
            }
        }

        public void ResetScrollView(UIEvent uiEvent)
        {
            ResetScrollView();
        }

        /// <summary>
        /// When both bars exist, both are reset with vertical first, and ScrollDirection ends as
        /// Horizontal. Because m_DefaultContent is the same RectTransform as Content, the anchored
        /// position becomes the content's pivot on both axes. The forced rebuild then applies the
        /// layout within the same frame.
        /// </summary>
        private void ResetScrollView()
        {
            if(m_VerticalScrollBar != null) {
                ScrollDirection = ScrollDirection.Vertical;
                m_VerticalScrollBar.ResetScroll();
                ScrollVertical(0F);
                if(Content && m_DefaultContent) {
                    Content.anchoredPosition = Vector2.right * Content.pivot.x +
                                               Vector2.up * m_DefaultContent.pivot.y;
                    LayoutRebuilder.ForceRebuildLayoutImmediate(Content);
                }
            }

            if(m_HorizontalScrollBar != null) {
                ScrollDirection = ScrollDirection.Horizontal;
                m_HorizontalScrollBar.ResetScroll();
                ScrollHorizontal(0F);
                if(Content && m_DefaultContent) {
                    Content.anchoredPosition = Vector2.right * m_DefaultContent.pivot.x +
                                               Vector2.up * Content.pivot.y;
                    LayoutRebuilder.ForceRebuildLayoutImmediate(Content);
                }
            }
        }

        private float MaxScrollValueVertical()
        {
            return m_Content.rect.height;
        }

        private float ItemSizeVertical()
        {
            return RectTransform.rect.height * kPagePercent;
        }

		private float PageSizeVertical()
        {
            return RectTransform.rect.height;
        }

		private bool ScrollActiveVertical()
		{
			// Scrolling is active only when the content is taller than the viewport.
			return PageSizeVertical() < MaxScrollValueVertical();
		}

		private float ScrollVertical(float value)
		{
            // With AutoScroll on, the content pivot's y is subtracted first; for example, a pivot
            // y of 1 turns a value of 1 into 0.
            if (m_AutoScroll)
            {
                value -= m_Content.GetComponent<RectTransform>().pivot.y;
            }

            // Example: content 1000 tall in a 400-tall view gives 600, and a value of 0.5 places
            // the content's top edge 300 units above its parent's top. Content shorter than the
            // view is pinned to the top and resized to the view's height.
            var totalScrollSize = m_Content.rect.height - RectTransform.rect.height;
            if (totalScrollSize < 0)
			{
				m_Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,0, RectTransform.rect.height);
			}
            else
            {
                var scrollPos = value * totalScrollSize;
                m_Content.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, -scrollPos, m_Content.rect.height);
            }

            return value;
		}

		private float MaxScrollValueHorizontal()
		{
			return m_Content.rect.width;
		}

		private float ItemSizeHorizontal()
		{
			return RectTransform.rect.width * kPagePercent;
		}

		private float PageSizeHorizontal()
		{
			return RectTransform.rect.width;
		}

		private bool ScrollActiveHorizontal()
		{
			return PageSizeHorizontal() < MaxScrollValueHorizontal();
        }
        
        private float ScrollHorizontal(float value)
		{
            if (m_AutoScroll)
            {
                value -= m_Content.GetComponent<RectTransform>().pivot.x;
            }

            // Example: content 800 wide in a 500-wide view with a value of 0.4 sets x to -120 for
            // the default left-to-right direction and +120 for RightToLeft. Disable leaves x
            // unchanged, and y is always kept.
            switch (m_HorizontalDirection)
            {
                case HorizontalDirection.RightToLeft:
                    m_Content.anchoredPosition = new Vector2((m_Content.rect.width - RectTransform.rect.width) * value, m_Content.anchoredPosition.y);
                    break;

                case HorizontalDirection.Disable:
                    break;

                default:
                    m_Content.anchoredPosition = new Vector2((m_Content.rect.width - RectTransform.rect.width) * -value, m_Content.anchoredPosition.y);
                    break;
            }

            return value;
		}

        public void OnScroll(PointerEventData eventData)
        {
            // Mouse-wheel events go only to the vertical bar, so a horizontal-only view ignores
            // them.
            if (m_VerticalScrollBar != null)
            {
                m_VerticalScrollBar.OnScroll(eventData);
            }
        }

        /// <summary>
        /// Subscribed to the content's OnResize in Initialize and removed in Deinitialize.
        /// </summary>
        private void OnRectUpdate() {
            ResetScrollView();
        }

        string ILocalizableComponent.LocID {
            get;
            set;
        }
        string ILocalizableComponent.GetTextToLocalize() {
            return string.Empty;
        }
        public void SetLocalizedText(string localizedText) {
        }
        GameObject ILocalizableComponent.ReferenceObject => gameObject;
        public TMP_FontAsset DefaultFont { get => null; }
        public void SetFontAsset(TMP_FontAsset fontAsset) {
        }
        public bool IsUsed => false;
        void ILocalizableComponent.RefreshUILayout() {
            // Resets scrolling and then rebuilds this component's own layout at once, so the
            // content starts from its reset position after a language change.
            ResetScrollView();
            LayoutRebuilder.ForceRebuildLayoutImmediate(RectTransform);
        }
    }
}
