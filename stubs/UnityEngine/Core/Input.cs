// Stand-in for Unity's UnityEngine.Input (the Unity host is not available here); written from this project's callers.
using System.Collections.Generic;

namespace UnityEngine
{
	// Host.PressKey queues a tap: GetKeyDown is true for it during the next Host.RunFrame only. Host.SetMousePosition moves
	// the pointer.
	public static class Input
	{
		private static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKeyDown(KeyCode key)
		{
			return s_Down.Contains(key);
		}

		internal static void QueuePress(KeyCode key)
		{
			s_Queued.Add(key);
		}

		internal static void BeginFrame()
		{
			s_Down.UnionWith(s_Queued);
			s_Queued.Clear();
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
		}

		internal static void Reset()
		{
			mousePosition = Vector3.zero;
			s_Queued.Clear();
			s_Down.Clear();
		}
	}
}
