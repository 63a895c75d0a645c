// Stand-in for Unity's UnityEngine.RectTransform (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// rect = size parentSize * (anchorMax - anchorMin) + sizeDelta placed around the pivot; the parent size is the parent
	// RectTransform's rect size (zero without one). anchoredPosition is the pivot's offset from the anchor reference point, so
	// localPosition = parentRect.min + parentRect.size * (anchorMin + (anchorMax - anchorMin) * pivot) + anchoredPosition.
	// New RectTransforms have centred anchors and pivot and a 100 x 100 sizeDelta, as in Unity.
	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal = 0,
			Vertical = 1,
		}

		public enum Edge
		{
			Left = 0,
			Right = 1,
			Top = 2,
			Bottom = 3,
		}

		private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		private Vector2 m_SizeDelta = new Vector2(100f, 100f);
		private Vector2 m_AnchoredPosition;

		// Size last reported, to send OnRectTransformDimensionsChange only on real changes.
		private Vector2 m_LastSize;

		public RectTransform()
		{
			RememberSize();
		}

		public Rect rect
		{
			get
			{
				Vector2 size = Size;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		private Vector2 Size
		{
			get { return Vector2.Scale(ParentRect.size, m_AnchorMax - m_AnchorMin) + m_SizeDelta; }
		}

		private Rect ParentRect
		{
			get
			{
				RectTransform parentRect = m_Parent as RectTransform;
				return parentRect != null ? parentRect.rect : new Rect(0f, 0f, 0f, 0f);
			}
		}

		private Vector2 AnchorReferencePoint
		{
			get
			{
				Rect parentRect = ParentRect;
				Vector2 relative = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
				return new Vector2(parentRect.x, parentRect.y) + Vector2.Scale(parentRect.size, relative);
			}
		}

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set
			{
				m_AnchorMin = value;
				CheckDimensions();
			}
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set
			{
				m_AnchorMax = value;
				CheckDimensions();
			}
		}

		public Vector2 pivot
		{
			get { return m_Pivot; }
			set { m_Pivot = value; }
		}

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set
			{
				m_SizeDelta = value;
				CheckDimensions();
			}
		}

		public Vector2 anchoredPosition
		{
			get { return m_AnchoredPosition; }
			set { m_AnchoredPosition = value; }
		}

		internal override Vector3 GetLocalPosition()
		{
			Vector2 reference = AnchorReferencePoint;
			return new Vector3(reference.x + m_AnchoredPosition.x, reference.y + m_AnchoredPosition.y, m_LocalPosition.z);
		}

		internal override void SetLocalPosition(Vector3 value)
		{
			Vector2 reference = AnchorReferencePoint;
			m_AnchoredPosition = new Vector2(value.x - reference.x, value.y - reference.y);
			m_LocalPosition = new Vector3(0f, 0f, value.z);
		}

		// Makes the rect `size` long along the axis, keeping the anchors.
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Vector2 sizeDelta = m_SizeDelta;
			sizeDelta[i] = size - ParentRect.size[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
			this.sizeDelta = sizeDelta;
		}

		// Anchors the rect to one parent edge, `inset` away from it and `size` long along that axis.
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int i = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
			bool farEdge = edge == Edge.Top || edge == Edge.Right;
			float anchor = farEdge ? 1f : 0f;

			m_AnchorMin[i] = anchor;
			m_AnchorMax[i] = anchor;
			m_SizeDelta[i] = size;
			m_AnchoredPosition[i] = farEdge ? -inset - size * (1f - m_Pivot[i]) : inset + size * m_Pivot[i];
			CheckDimensions();
		}

		// Corners in world space: bottom-left, top-left, top-right, bottom-right.
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
		}

		// Used by Object.Instantiate: the rect values, not the derived position.
		internal void CopyRectFrom(RectTransform other)
		{
			m_AnchorMin = other.m_AnchorMin;
			m_AnchorMax = other.m_AnchorMax;
			m_Pivot = other.m_Pivot;
			m_SizeDelta = other.m_SizeDelta;
			m_AnchoredPosition = other.m_AnchoredPosition;
			m_LocalPosition = other.m_LocalPosition;
		}

		internal void RememberSize()
		{
			m_LastSize = Size;
		}

		// Sends OnRectTransformDimensionsChange here (and below, where sizes follow) when the rect size changed since last time.
		internal void CheckDimensions()
		{
			Vector2 size = Size;
			if (size.x == m_LastSize.x && size.y == m_LastSize.y)
			{
				return;
			}
			m_LastSize = size;
			Engine.SendDimensionsChanged(this);
			foreach (Transform child in m_Children.ToArray())
			{
				RectTransform childRect = child as RectTransform;
				if (childRect != null && ReferenceEquals(childRect.m_Parent, this))
				{
					childRect.CheckDimensions();
				}
			}
		}
	}
}
