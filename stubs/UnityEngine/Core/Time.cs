// Stand-in for Unity's UnityEngine.Time (the Unity host is not available here); written from this project's callers.
namespace UnityEngine
{
	// Advanced by Host.RunFrame; reset by Host.Reset.
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance(float unscaledDelta)
		{
			unscaledDeltaTime = unscaledDelta;
			deltaTime = unscaledDelta * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			timeScale = 1f;
		}
	}
}
