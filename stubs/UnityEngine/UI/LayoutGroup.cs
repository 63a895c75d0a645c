// Stand-in for Unity's UnityEngine.UI.LayoutGroup (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	/// <summary>
	/// Base of the components that lay out their child RectTransforms. A layout pass
	/// (<see cref="LayoutRebuilder.ForceRebuildLayoutImmediate"/>) calls CalculateLayoutInputHorizontal,
	/// SetLayoutHorizontal, CalculateLayoutInputVertical and SetLayoutVertical. The base's
	/// CalculateLayoutInputHorizontal collects <see cref="rectChildren"/>.
	/// Like Unity, the group lays itself out again at the end of a frame (its LateUpdate) after it was made dirty:
	/// enabled, resized, a property changed through <see cref="SetProperty{T}"/>, or its set of active children changed.
	/// </summary>
	[DisallowMultipleComponent]
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : MonoBehaviour, ILayoutElement
	{
		[SerializeField]
		protected RectOffset m_Padding = new RectOffset();

		[SerializeField]
		protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		[NonSerialized]
		protected DrivenRectTransformTracker m_Tracker;

		// Layout bookkeeping: not serialized, so a clone works it out afresh.
		[NonSerialized]
		private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
		[NonSerialized]
		private Vector2 m_TotalMinSize = Vector2.zero;
		[NonSerialized]
		private Vector2 m_TotalPreferredSize = Vector2.zero;
		[NonSerialized]
		private Vector2 m_TotalFlexibleSize = Vector2.zero;

		[NonSerialized]
		private bool m_LayoutDirty = true;
		[NonSerialized]
		private readonly List<Transform> m_LastChildren = new List<Transform>();
		[NonSerialized]
		private readonly List<bool> m_LastChildActive = new List<bool>();
		[NonSerialized]
		private Vector2 m_LastSize;

		protected LayoutGroup()
		{
		}

		/// <summary>Space kept free inside the group's edges.</summary>
		public RectOffset padding
		{
			get { return m_Padding; }
			set { SetProperty(ref m_Padding, value); }
		}

		/// <summary>Where the children sit when they do not fill the group.</summary>
		public TextAnchor childAlignment
		{
			get { return m_ChildAlignment; }
			set { SetProperty(ref m_ChildAlignment, value); }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		/// <summary>The children laid out: active child RectTransforms, minus those whose LayoutElements all ignore layout. Filled by CalculateLayoutInputHorizontal.</summary>
		protected List<RectTransform> rectChildren
		{
			get { return m_RectChildren; }
		}

		// ---------------------------------------------------------------- ILayoutElement

		public virtual void CalculateLayoutInputHorizontal()
		{
			m_RectChildren.Clear();
			RectTransform self = rectTransform;
			if (self != null)
			{
				int count = self.childCount;
				for (int i = 0; i < count; i++)
				{
					RectTransform child = self.GetChild(i) as RectTransform;
					if (child == null || !child.gameObject.activeInHierarchy)
					{
						continue;
					}
					if (!IgnoresLayout(child))
					{
						m_RectChildren.Add(child);
					}
				}
			}
			m_Tracker.Clear();
		}

		public abstract void CalculateLayoutInputVertical();

		public virtual float minWidth { get { return GetTotalMinSize(0); } }
		public virtual float preferredWidth { get { return GetTotalPreferredSize(0); } }
		public virtual float flexibleWidth { get { return GetTotalFlexibleSize(0); } }
		public virtual float minHeight { get { return GetTotalMinSize(1); } }
		public virtual float preferredHeight { get { return GetTotalPreferredSize(1); } }
		public virtual float flexibleHeight { get { return GetTotalFlexibleSize(1); } }
		public virtual int layoutPriority { get { return 0; } }

		// ---------------------------------------------------------------- layout controller

		public abstract void SetLayoutHorizontal();

		public abstract void SetLayoutVertical();

		// ---------------------------------------------------------------- helpers for the subclasses

		protected float GetTotalMinSize(int axis)
		{
			return m_TotalMinSize[axis];
		}

		protected float GetTotalPreferredSize(int axis)
		{
			return m_TotalPreferredSize[axis];
		}

		protected float GetTotalFlexibleSize(int axis)
		{
			return m_TotalFlexibleSize[axis];
		}

		/// <summary>
		/// Where the children start along an axis when they need <paramref name="requiredSpaceWithoutPadding"/>:
		/// the left (top) padding plus the share of the surplus space that the child alignment puts before them.
		/// </summary>
		protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
		{
			float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
			RectTransform self = rectTransform;
			float availableSpace = self != null ? self.rect.size[axis] : 0f;
			float surplusSpace = availableSpace - requiredSpace;
			float alignment = GetAlignmentOnAxis(axis);
			return (axis == 0 ? m_Padding.left : m_Padding.top) + surplusSpace * alignment;
		}

		/// <summary>0 for left/upper, 0.5 for centre/middle, 1 for right/lower.</summary>
		protected float GetAlignmentOnAxis(int axis)
		{
			int anchor = (int)m_ChildAlignment;
			return axis == 0 ? (anchor % 3) * 0.5f : (anchor / 3) * 0.5f;
		}

		/// <summary>Records the group's own min/preferred/flexible size along an axis (0 = horizontal, 1 = vertical).</summary>
		protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
		{
			m_TotalMinSize[axis] = totalMin;
			m_TotalPreferredSize[axis] = totalPreferred;
			m_TotalFlexibleSize[axis] = totalFlexible;
		}

		/// <summary>
		/// Places a child along an axis: anchored to the group's left edge (axis 0) or top edge (axis 1),
		/// <paramref name="pos"/> from that edge, <paramref name="size"/> long.
		/// </summary>
		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
		{
			if (rect == null)
			{
				return;
			}

			m_Tracker.Add(this, rect, DrivenTransformProperties.Anchors |
				(axis == 0
					? DrivenTransformProperties.AnchoredPositionX | DrivenTransformProperties.SizeDeltaX
					: DrivenTransformProperties.AnchoredPositionY | DrivenTransformProperties.SizeDeltaY));

			Vector2 anchorMin = rect.anchorMin;
			Vector2 anchorMax = rect.anchorMax;
			Vector2 sizeDelta = rect.sizeDelta;
			Vector2 anchoredPosition = rect.anchoredPosition;
			Vector2 pivot = rect.pivot;
			if (axis == 0)
			{
				anchorMin.x = 0f;
				anchorMax.x = 0f;
				sizeDelta.x = size;
				anchoredPosition.x = pos + size * pivot.x;
			}
			else
			{
				anchorMin.y = 1f;
				anchorMax.y = 1f;
				sizeDelta.y = size;
				anchoredPosition.y = -pos - size * (1f - pivot.y);
			}
			rect.anchorMin = anchorMin;
			rect.anchorMax = anchorMax;
			rect.sizeDelta = sizeDelta;
			rect.anchoredPosition = anchoredPosition;
		}

		/// <summary>Sets a property's backing field; when the value changes the group is laid out again at the end of the frame.</summary>
		protected void SetProperty<T>(ref T currentValue, T newValue)
		{
			if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
			{
				return;
			}
			currentValue = newValue;
			SetDirty();
		}

		/// <summary>Asks for the group to be laid out again at the end of the frame.</summary>
		protected void SetDirty()
		{
			m_LayoutDirty = true;
		}

		// ---------------------------------------------------------------- messages

		protected virtual void OnEnable()
		{
			SetDirty();
		}

		protected virtual void OnDisable()
		{
			m_Tracker.Clear();
		}

		protected virtual void OnRectTransformDimensionsChange()
		{
			SetDirty();
		}

		// The end-of-frame layout pass (Unity runs it before drawing the canvas).
		private void LateUpdate()
		{
			if (!m_LayoutDirty && !ChildrenOrSizeChanged())
			{
				return;
			}
			LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
		}

		// Called by LayoutRebuilder once the group has been laid out.
		internal void MarkLaidOut()
		{
			m_LayoutDirty = false;
			m_LastChildren.Clear();
			m_LastChildActive.Clear();
			RectTransform self = rectTransform;
			if (self == null)
			{
				return;
			}
			m_LastSize = self.rect.size;
			int count = self.childCount;
			for (int i = 0; i < count; i++)
			{
				Transform child = self.GetChild(i);
				m_LastChildren.Add(child);
				m_LastChildActive.Add(child.gameObject.activeInHierarchy);
			}
		}

		private bool ChildrenOrSizeChanged()
		{
			RectTransform self = rectTransform;
			if (self == null)
			{
				return false;
			}
			if (self.rect.size != m_LastSize)
			{
				return true;
			}
			int count = self.childCount;
			if (count != m_LastChildren.Count)
			{
				return true;
			}
			for (int i = 0; i < count; i++)
			{
				Transform child = self.GetChild(i);
				if (!ReferenceEquals(child, m_LastChildren[i]) || child.gameObject.activeInHierarchy != m_LastChildActive[i])
				{
					return true;
				}
			}
			return false;
		}

		private static bool IgnoresLayout(RectTransform child)
		{
			List<LayoutElement> elements = LayoutComponents.OnObject<LayoutElement>(child.gameObject, false);
			if (elements.Count == 0)
			{
				return false;
			}
			for (int i = 0; i < elements.Count; i++)
			{
				if (!elements[i].ignoreLayout)
				{
					return false;
				}
			}
			return true;
		}
	}
}
