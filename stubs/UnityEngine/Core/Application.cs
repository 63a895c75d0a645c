// Stand-in for Unity's UnityEngine.Application (the Unity host is not available here); written from this project's callers.
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string s_DataPath;
		private static string s_StreamingAssetsPath;

		// The stand-in is always "playing": there is no editor mode.
		public static bool isPlaying { get { return true; } }

		public static bool isEditor { get { return false; } }

		// Defaults to <current directory>/Assets; settable by the host part (stand-in addition).
		public static string dataPath
		{
			get { return s_DataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets"); }
			set { s_DataPath = value; }
		}

		// Defaults to <dataPath>/StreamingAssets; settable by the host part (stand-in addition).
		public static string streamingAssetsPath
		{
			get { return s_StreamingAssetsPath ?? Path.Combine(dataPath, "StreamingAssets"); }
			set { s_StreamingAssetsPath = value; }
		}

		public static string persistentDataPath
		{
			get { return Path.Combine(Directory.GetCurrentDirectory(), "PersistentData"); }
		}
	}
}
