// Stand-in for Unity's UnityEngine.Application (the Unity host is not available here); written from this project's callers.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string s_StreamingAssetsPath;

		// The stand-in is always "playing": there is no editor mode.
		public static bool isPlaying { get { return true; } }

		// Settable by the host (stand-in addition).
		public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");

		// Defaults to <dataPath>/StreamingAssets; settable by the host (stand-in addition).
		public static string streamingAssetsPath
		{
			get { return s_StreamingAssetsPath ?? Path.Combine(dataPath, "StreamingAssets"); }
			set { s_StreamingAssetsPath = value; }
		}
	}
}
