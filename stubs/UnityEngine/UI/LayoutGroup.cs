// Stand-in for Unity's UnityEngine.UI.LayoutGroup (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	// Base of the components that lay out their child RectTransforms when LayoutRebuilder runs them.
	[DisallowMultipleComponent]
	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : MonoBehaviour, ILayoutElement
	{
		[SerializeField]
		protected RectOffset m_Padding = new RectOffset();
		[SerializeField]
		protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		protected DrivenRectTransformTracker m_Tracker;

		[NonSerialized]
		private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
		[NonSerialized]
		private Vector2 m_TotalMinSize;
		[NonSerialized]
		private Vector2 m_TotalPreferredSize;

		public RectOffset padding
		{
			get { return m_Padding; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		// The active child RectTransforms, less those a LayoutElement takes out; filled by CalculateLayoutInputHorizontal.
		protected List<RectTransform> rectChildren
		{
			get { return m_RectChildren; }
		}

		public float minWidth { get { return m_TotalMinSize.x; } }
		public float preferredWidth { get { return m_TotalPreferredSize.x; } }
		public float minHeight { get { return m_TotalMinSize.y; } }

		public virtual void CalculateLayoutInputHorizontal()
		{
			m_RectChildren.Clear();
			for (int i = 0; i < rectTransform.childCount; i++)
			{
				RectTransform child = rectTransform.GetChild(i) as RectTransform;
				if (child == null || !child.gameObject.activeInHierarchy)
				{
					continue;
				}
				LayoutElement element = child.GetComponent<LayoutElement>();
				if (element == null || !element.enabled || !element.ignoreLayout)
				{
					m_RectChildren.Add(child);
				}
			}
		}

		public abstract void CalculateLayoutInputVertical();

		public abstract void SetLayoutHorizontal();

		public abstract void SetLayoutVertical();

		// Where the children start along an axis: the leading padding plus the part of the free space the child alignment puts first.
		protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
		{
			float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
			float surplusSpace = rectTransform.rect.size[axis] - requiredSpace;
			int anchor = (int)m_ChildAlignment;
			float alignment = (axis == 0 ? anchor % 3 : anchor / 3) * 0.5f;
			return (axis == 0 ? m_Padding.left : m_Padding.top) + surplusSpace * alignment;
		}

		protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
		{
			m_TotalMinSize[axis] = totalMin;
			m_TotalPreferredSize[axis] = totalPreferred;
		}

		// Anchors the child to the group's left (axis 0) or top (axis 1) edge, pos from it and size long.
		protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
		{
			Vector2 anchorMin = rect.anchorMin;
			Vector2 anchorMax = rect.anchorMax;
			Vector2 sizeDelta = rect.sizeDelta;
			Vector2 anchoredPosition = rect.anchoredPosition;
			anchorMin[axis] = anchorMax[axis] = axis == 0 ? 0f : 1f;
			sizeDelta[axis] = size;
			anchoredPosition[axis] = axis == 0 ? pos + size * rect.pivot.x : -pos - size * (1f - rect.pivot.y);
			rect.anchorMin = anchorMin;
			rect.anchorMax = anchorMax;
			rect.sizeDelta = sizeDelta;
			rect.anchoredPosition = anchoredPosition;
		}

		protected void SetProperty<T>(ref T currentValue, T newValue)
		{
			currentValue = newValue;
		}
	}
}
