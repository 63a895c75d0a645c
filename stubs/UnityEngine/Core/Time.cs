// Stand-in for Unity's UnityEngine.Time (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// Advanced by Host.RunFrame; reset by Host.Reset.
	public static class Time
	{
		private static float s_TimeScale = 1f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float unscaledDelta)
		{
			frameCount++;
			unscaledDeltaTime = unscaledDelta;
			unscaledTime += unscaledDelta;
			deltaTime = unscaledDelta * s_TimeScale;
			time += deltaTime;
		}

		internal static void ResetClock()
		{
			time = 0f;
			deltaTime = 0f;
			unscaledTime = 0f;
			unscaledDeltaTime = 0f;
			frameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
