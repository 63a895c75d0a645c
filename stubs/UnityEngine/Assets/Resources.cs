// Stand-in for Unity's UnityEngine.Resources (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Loads assets shipped in the project's Resources folders: <c>&lt;Application.dataPath&gt;/Resources</c> first, then any
	/// other folder named Resources below <c>Application.dataPath</c> (as Unity merges them). The path has no extension and
	/// uses '/'. A Unity YAML asset <c>&lt;path&gt;.asset</c> (a ScriptableObject) is read with its field values; another file
	/// named <c>&lt;path&gt;.&lt;ext&gt;</c> gives a blank placeholder (a texture sized from its PNG header, a GameObject, ...).
	/// Returns null when no such file exists or it is not of the asked type. Loading the same asset again returns the same
	/// object until it is destroyed or <see cref="Host.Reset"/> is called.
	/// </summary>
	public static class Resources
	{
		private static readonly AssetCache s_Loaded = new AssetCache();

		static Resources()
		{
			Host.Resetting += ResetStatics;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == null)
			{
				throw new ArgumentNullException("systemTypeInstance");
			}
			string file = FindFile(path);
			if (file == null)
			{
				return null;
			}

			return s_Loaded.Load(file, systemTypeInstance);
		}

		private static string FindFile(string path)
		{
			string dataPath = Application.dataPath;
			if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(dataPath) || !Directory.Exists(dataPath))
			{
				return null;
			}

			string relative = path.Replace('\\', '/').Trim('/');
			List<string> roots = new List<string>();
			string main = Path.Combine(dataPath, "Resources");
			if (Directory.Exists(main))
			{
				roots.Add(Path.GetFullPath(main));
			}
			try
			{
				EnumerationOptions options = new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true };
				List<string> others = new List<string>(Directory.EnumerateDirectories(dataPath, "Resources", options));
				others.Sort(StringComparer.Ordinal);
				foreach (string other in others)
				{
					string full = Path.GetFullPath(other);
					if (!roots.Contains(full))
					{
						roots.Add(full);
					}
				}
			}
			catch (IOException)
			{
			}

			foreach (string root in roots)
			{
				string basePath = Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar));
				string asset = basePath + ".asset";
				if (File.Exists(asset))
				{
					return asset;
				}
				string directory = Path.GetDirectoryName(basePath);
				if (!Directory.Exists(directory))
				{
					continue;
				}
				string fileName = Path.GetFileName(basePath);
				List<string> matches = new List<string>();
				foreach (string candidate in Directory.EnumerateFiles(directory, fileName + ".*"))
				{
					if (Path.GetFileNameWithoutExtension(candidate) == fileName && !candidate.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
					{
						matches.Add(candidate);
					}
				}
				if (matches.Count > 0)
				{
					matches.Sort(StringComparer.Ordinal);
					return matches[0];
				}
			}
			return null;
		}

		private static void ResetStatics()
		{
			s_Loaded.Clear();
		}
	}
}
