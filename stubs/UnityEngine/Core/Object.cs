// Stand-in for Unity's UnityEngine.Object (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	// Root of everything the engine owns. A destroyed Object compares equal to null (==, !=, Equals, implicit bool) as in Unity.
	public class Object
	{
		private static int s_NextInstanceId;

		private readonly int m_InstanceId;
		private string m_Name = "";

		// Set once the object has really been destroyed (not merely scheduled by Destroy).
		internal bool IsDestroyed;

		// Set while a Destroy() of this object waits for the end of the frame.
		internal bool DestroyPending;

		public Object()
		{
			m_InstanceId = ++s_NextInstanceId;
		}

		public string name
		{
			get { return GetNameCore(); }
			set { SetNameCore(value); }
		}

		internal virtual string GetNameCore()
		{
			return m_Name;
		}

		internal virtual void SetNameCore(string value)
		{
			m_Name = value;
		}

		public int GetInstanceID()
		{
			return m_InstanceId;
		}

		// Deferred: the object is destroyed at the end of the current Host.RunFrame (or of the next one when called between frames).
		public static void Destroy(Object obj)
		{
			Engine.ScheduleDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		// Clones the whole GameObject hierarchy (for a GameObject or a Component) or the object itself (anything else); see ObjectCloner.
		public static T Instantiate<T>(T original)
		{
			return (T)(object)ObjectCloner.Instantiate(CheckOriginal(original), null, true, false);
		}

		public static T Instantiate<T>(T original, Transform parent)
		{
			return (T)(object)ObjectCloner.Instantiate(CheckOriginal(original), parent, false, true);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays)
		{
			return (T)(object)ObjectCloner.Instantiate(CheckOriginal(original), parent, worldPositionStays, true);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation)
		{
			T clone = Instantiate(original);
			Transform t = TransformOf(clone);
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent)
		{
			T clone = Instantiate(original, parent, false);
			Transform t = TransformOf(clone);
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		private static Transform TransformOf(object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				return go.transform;
			}
			Component c = obj as Component;
			return c != null ? c.transform : null;
		}

		private static Object CheckOriginal<T>(T original)
		{
			Object obj = original as Object;
			if ((object)obj == null || obj.IsDestroyed)
			{
				if ((object)original != null && (object)obj == null)
				{
					throw new ArgumentException("Instantiate expects a UnityEngine.Object, got " + original.GetType().FullName + ".");
				}
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			return obj;
		}

		private static bool IsNullOrDestroyed(Object obj)
		{
			return (object)obj == null || obj.IsDestroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNullOrDestroyed(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNullOrDestroyed(x);
			bool yNull = IsNullOrDestroyed(y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		// Equal to null once destroyed; otherwise reference equality (kept reference-based so collections stay consistent).
		public override bool Equals(object other)
		{
			if (other == null)
			{
				return IsDestroyed;
			}
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return m_InstanceId;
		}

		public override string ToString()
		{
			return IsDestroyed ? "null" : name + " (" + GetType().FullName + ")";
		}
	}
}
