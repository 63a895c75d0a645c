// Stand-in for Unity's UnityEngine.Object (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// Root of everything the engine owns. A destroyed Object compares equal to null (==, !=, Equals, implicit bool) as in Unity.
	public class Object
	{
		private string m_Name = "";

		// Set once the object has really been destroyed (not merely scheduled by Destroy).
		internal bool IsDestroyed;

		// Set on what an AssetBundle loads: an asset is only destroyed by DestroyImmediate(asset, true).
		internal bool IsAsset;

		// A component shares its GameObject's name.
		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		// Deferred: the object is destroyed at the end of the current Host.RunFrame (or of the next one when called between frames).
		public static void Destroy(Object obj)
		{
			if (!RefusedAsset(obj, false))
			{
				Engine.ScheduleDestroy(obj);
			}
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
		{
			if (!RefusedAsset(obj, allowDestroyingAssets))
			{
				Engine.DestroyNow(obj);
			}
		}

		// An asset is left alone, with an error logged, unless destroying assets is allowed.
		private static bool RefusedAsset(Object obj, bool allowDestroyingAssets)
		{
			if ((object)obj == null || !obj.IsAsset || allowDestroyingAssets)
			{
				return false;
			}
			Debug.LogError("Destroy refused: '" + obj.name + "' is an asset; only DestroyImmediate(asset, true) destroys an asset.");
			return true;
		}

		// Clones the original's whole GameObject hierarchy under the parent, keeping the local values (see ObjectCloner); for a
		// component, returns its counterpart in the clone.
		public static T Instantiate<T>(T original, Transform parent)
		{
			return Instantiate(original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays)
		{
			return (T)(object)ObjectCloner.Instantiate((Object)(object)original, parent, worldPositionStays);
		}

		private static bool IsNull(Object obj)
		{
			return (object)obj == null || obj.IsDestroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			return IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			// Two different destroyed Objects are unequal here, though Unity's Equals, like ==,
			// counts them equal.
			return other == null ? IsDestroyed : ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
