// Stand-in for Unity's UnityEngine.Transform (the Unity host is not available here); written from this project's callers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Parent/children/sibling order plus a simple point model: a point is scaled, rotated and moved by each transform up to the
	// root (parent space = local position + local rotation * (local scale * point)). lossyScale ignores rotation.
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		public Transform parent
		{
			get { return m_Parent; }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		// worldPositionStays keeps the world position, rotation and scale; otherwise the local values are kept.
		// Sends OnEnable/OnDisable when the move changes activeInHierarchy, then OnTransformParentChanged to the moved hierarchy and
		// OnRectTransformDimensionsChange where a rect size changes.
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent))
			{
				return;
			}
			bool wasActive = m_GameObject.activeInHierarchy;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;

			DetachFromParent();
			AttachToParent(parent);

			if (worldPositionStays)
			{
				rotation = worldRotation;
				m_LocalScale = parent != null ? Divide(worldScale, parent.lossyScale) : worldScale;
				SetLocalPosition(parent != null ? parent.InverseTransformPoint(worldPosition) : worldPosition);
			}

			Engine.OnParentChanged(this, wasActive);
		}

		// The parent's children, or the scene roots.
		private List<Transform> Siblings
		{
			get { return m_Parent != null ? m_Parent.m_Children : Engine.Roots; }
		}

		internal void DetachFromParent()
		{
			Siblings.Remove(this);
			m_Parent = null;
		}

		internal void AttachToParent(Transform parent)
		{
			m_Parent = parent;
			Siblings.Add(this);
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			return m_Children[index];
		}

		public void SetAsLastSibling()
		{
			Siblings.Remove(this);
			Siblings.Add(this);
		}

		// Enumerates the children (a snapshot, so the loop body may reparent or destroy them).
		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}

		internal virtual Vector3 GetLocalPosition()
		{
			return m_LocalPosition;
		}

		internal virtual void SetLocalPosition(Vector3 value)
		{
			m_LocalPosition = value;
		}

		public Vector3 position
		{
			get { return m_Parent != null ? m_Parent.TransformPoint(GetLocalPosition()) : GetLocalPosition(); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		internal Vector3 lossyScale
		{
			get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
		}

		public Quaternion rotation
		{
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		public Vector3 localEulerAngles
		{
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}

		// Point from this transform's local space to world space.
		internal Vector3 TransformPoint(Vector3 position)
		{
			Vector3 local = GetLocalPosition() + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
			return m_Parent != null ? m_Parent.TransformPoint(local) : local;
		}

		// Point from world space to this transform's local space.
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 local = m_Parent != null ? m_Parent.InverseTransformPoint(position) : position;
			return Divide(Quaternion.Inverse(m_LocalRotation) * (local - GetLocalPosition()), m_LocalScale);
		}

		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
		}
	}
}
