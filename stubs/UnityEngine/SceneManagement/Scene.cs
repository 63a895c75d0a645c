// Stand-in for Unity's UnityEngine.SceneManagement.Scene (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// A handle to a loaded scene. The stand-in has no scene loading: a Scene is a value identified by its handle,
	/// and the default value is the invalid scene.
	/// </summary>
	public struct Scene : IEquatable<Scene>
	{
		private readonly int m_Handle;
		private readonly string m_Name;

		/// <summary>Stand-in only: a scene with this handle (non-zero = valid) and name.</summary>
		public Scene(int handle, string name)
		{
			m_Handle = handle;
			m_Name = name;
		}

		public int handle { get { return m_Handle; } }

		public string name { get { return m_Name; } }

		public bool IsValid()
		{
			return m_Handle != 0;
		}

		public bool Equals(Scene other)
		{
			return m_Handle == other.m_Handle;
		}

		public override bool Equals(object other)
		{
			return other is Scene && Equals((Scene)other);
		}

		public override int GetHashCode()
		{
			return m_Handle;
		}

		public static bool operator ==(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle == rhs.m_Handle;
		}

		public static bool operator !=(Scene lhs, Scene rhs)
		{
			return lhs.m_Handle != rhs.m_Handle;
		}
	}
}
