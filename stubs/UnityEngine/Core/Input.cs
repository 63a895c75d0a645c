// Stand-in for Unity's UnityEngine.Input (the Unity host is not available here); written from this project's callers.
using System.Collections.Generic;

namespace UnityEngine
{
	// The host part drives it: Host.SetMousePosition, Host.PressKey (a tap) and Host.SetKeyHeld. Key changes queued between frames
	// take effect when the next Host.RunFrame begins; the "this frame" state (GetKeyDown/GetKeyUp, taps) is cleared when it ends.
	public static class Input
	{
		private static readonly HashSet<KeyCode> s_QueuedTaps = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_QueuedHolds = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_QueuedReleases = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_LastFrameTaps = new HashSet<KeyCode>();

		private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Taps = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		// True during the frame the key went down.
		public static bool GetKeyDown(KeyCode key)
		{
			return s_Down.Contains(key);
		}

		// True during the frame the key went up.
		public static bool GetKeyUp(KeyCode key)
		{
			return s_Up.Contains(key);
		}

		// True while the key is held (a tap holds it for its one frame).
		public static bool GetKey(KeyCode key)
		{
			return s_Held.Contains(key) || s_Taps.Contains(key);
		}

		public static bool anyKey
		{
			get { return s_Held.Count > 0 || s_Taps.Count > 0; }
		}

		public static bool anyKeyDown
		{
			get { return s_Down.Count > 0; }
		}

		internal static void QueuePress(KeyCode key)
		{
			s_QueuedTaps.Add(key);
		}

		internal static void QueueHeld(KeyCode key, bool held)
		{
			if (held)
			{
				s_QueuedReleases.Remove(key);
				s_QueuedHolds.Add(key);
			}
			else
			{
				s_QueuedHolds.Remove(key);
				s_QueuedReleases.Add(key);
			}
		}

		internal static void BeginFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			s_Taps.Clear();

			foreach (KeyCode key in s_LastFrameTaps)
			{
				if (!s_Held.Contains(key) && !s_QueuedTaps.Contains(key))
				{
					s_Up.Add(key);
				}
			}
			s_LastFrameTaps.Clear();

			foreach (KeyCode key in s_QueuedReleases)
			{
				if (s_Held.Remove(key))
				{
					s_Up.Add(key);
				}
			}
			foreach (KeyCode key in s_QueuedHolds)
			{
				if (s_Held.Add(key))
				{
					s_Down.Add(key);
				}
			}
			foreach (KeyCode key in s_QueuedTaps)
			{
				s_Taps.Add(key);
				s_Down.Add(key);
				s_LastFrameTaps.Add(key);
			}
			s_QueuedReleases.Clear();
			s_QueuedHolds.Clear();
			s_QueuedTaps.Clear();
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			s_Taps.Clear();
		}

		internal static void ResetState()
		{
			s_QueuedTaps.Clear();
			s_QueuedHolds.Clear();
			s_QueuedReleases.Clear();
			s_LastFrameTaps.Clear();
			s_Held.Clear();
			s_Taps.Clear();
			s_Down.Clear();
			s_Up.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
