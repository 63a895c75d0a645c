// Stand-in for Unity's UnityEngine.Transform (the Unity host is not available here); written from this project's callers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Parent/children/sibling order plus a simple point model: world position = parent world position + local position scaled by
	// the parents' scales. Rotations are stored and combined (rotation, eulerAngles) but not applied to points.
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
				{
					t = t.m_Parent;
				}
				return t;
			}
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
			if (IsDestroyed || m_GameObject == null)
			{
				return;
			}
			if ((object)parent != null && parent.IsDestroyed)
			{
				parent = null;
			}
			if (ReferenceEquals(parent, m_Parent))
			{
				return;
			}
			if (parent != null && parent.IsChildOf(this))
			{
				Debug.LogError("Cannot make " + name + " a child of itself or of one of its children.");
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
				m_LocalRotation = parent != null ? Quaternion.Inverse(parent.rotation) * worldRotation : worldRotation;
				m_LocalScale = parent != null ? Divide(worldScale, parent.lossyScale) : worldScale;
				position = worldPosition;
			}

			Engine.OnParentChanged(this, wasActive);
		}

		internal void DetachFromParent()
		{
			if (m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			else
			{
				Engine.Roots.Remove(this);
			}
			m_Parent = null;
		}

		internal void AttachToParent(Transform parent)
		{
			m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(this);
			}
			else
			{
				Engine.Roots.Add(this);
			}
		}

		// Used when a RectTransform replaces this Transform: takes its place in the parent, its children and its local values.
		internal void TakeOverFrom(Transform old)
		{
			m_Parent = old.m_Parent;
			List<Transform> siblings = m_Parent != null ? m_Parent.m_Children : Engine.Roots;
			int index = siblings.IndexOf(old);
			if (index >= 0)
			{
				siblings[index] = this;
			}
			else
			{
				siblings.Add(this);
			}
			foreach (Transform child in old.m_Children)
			{
				child.m_Parent = this;
				m_Children.Add(child);
			}
			old.m_Children.Clear();
			old.m_Parent = null;
			m_LocalRotation = old.m_LocalRotation;
			m_LocalScale = old.m_LocalScale;
			SetLocalPosition(old.GetLocalPosition());
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return m_Children[index];
		}

		// A child by name, or a path of names separated by '/'.
		public Transform Find(string n)
		{
			if (n == null)
			{
				return null;
			}
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		// True when this is `parent` or one of its descendants.
		public bool IsChildOf(Transform parent)
		{
			if ((object)parent == null)
			{
				return false;
			}
			for (Transform t = this; t != null; t = t.m_Parent)
			{
				if (ReferenceEquals(t, parent))
				{
					return true;
				}
			}
			return false;
		}

		private List<Transform> Siblings
		{
			get { return m_Parent != null ? m_Parent.m_Children : Engine.Roots; }
		}

		public int GetSiblingIndex()
		{
			return Siblings.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			List<Transform> siblings = Siblings;
			if (!siblings.Remove(this))
			{
				return;
			}
			if (index < 0)
			{
				index = 0;
			}
			if (index > siblings.Count)
			{
				index = siblings.Count;
			}
			siblings.Insert(index, this);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		// Enumerates the children (a snapshot, so the loop body may reparent or destroy them).
		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_Children).GetEnumerator();
		}

		internal virtual Vector3 GetLocalPosition()
		{
			return m_LocalPosition;
		}

		internal virtual void SetLocalPosition(Vector3 value)
		{
			m_LocalPosition = value;
		}

		public Vector3 localPosition
		{
			get { return GetLocalPosition(); }
			set { SetLocalPosition(value); }
		}

		public Vector3 position
		{
			get
			{
				Vector3 local = GetLocalPosition();
				return m_Parent != null ? m_Parent.TransformPoint(local) : local;
			}
			set
			{
				SetLocalPosition(m_Parent != null ? m_Parent.InverseTransformPoint(value) : value);
			}
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Quaternion rotation
		{
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		// Point from this transform's local space to world space (translation and scale only).
		public Vector3 TransformPoint(Vector3 position)
		{
			return this.position + Vector3.Scale(lossyScale, position);
		}

		// Point from world space to this transform's local space (translation and scale only).
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return Divide(position - this.position, lossyScale);
		}

		internal static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
		}
	}
}
