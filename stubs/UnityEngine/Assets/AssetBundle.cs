// Stand-in for Unity's UnityEngine.AssetBundle (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// A bundle of assets. In the stand-in a bundle is a folder and each file in it (or in its sub-folders) is an asset.
	/// An asset is named by its path relative to the folder ("models/hero.prefab"); a name that matches no such path is
	/// also looked up by file name, with or without extension, ignoring case (as Unity's asset names are).
	/// Loading an asset gives a blank placeholder of the asked type named after the file (see <see cref="LoadAsset{T}"/>);
	/// loading the same asset again gives the same object until it is destroyed.
	/// </summary>
	public class AssetBundle : Object
	{
		private readonly string m_Folder;
		private readonly AssetCache m_Loaded = new AssetCache();
		private bool m_Unloaded;

		private AssetBundle(string folder)
		{
			m_Folder = folder;
			name = Path.GetFileName(folder);
		}

		/// <summary>The bundle of the folder <paramref name="path"/>, or null when there is no such folder.</summary>
		public static AssetBundle LoadFromFile(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			string folder = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
			if (!Directory.Exists(folder))
			{
				return null;
			}
			return new AssetBundle(folder);
		}

		/// <summary>
		/// Starts loading the bundle of the folder <paramref name="path"/>; the request completes during the next
		/// <see cref="Host.RunFrame"/> (its assetBundle is null when there is no such folder).
		/// </summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			AssetBundleCreateRequest request = new AssetBundleCreateRequest(path);
			request.Start();
			return request;
		}

		/// <summary>Whether the bundle holds an asset of that name.</summary>
		public bool Contains(string name)
		{
			return !m_Unloaded && FindAssetFile(name) != null;
		}

		/// <summary>
		/// The asset as a <typeparamref name="T"/>, or null when the bundle holds no such asset (or has been unloaded).
		/// GameObject gives a new empty GameObject named after the asset; a Component type a new GameObject carrying that
		/// component; Texture/Texture2D a texture sized from the file's PNG header (1 x 1 when it is not a PNG);
		/// VideoClip a 640 x 360 clip 1 second long; a ScriptableObject type the object a Unity YAML asset describes
		/// (else a blank one); any other concrete type a blank instance. Asked as Object, the type follows the extension.
		/// </summary>
		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public Object LoadAsset(string name, Type type)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			if (m_Unloaded)
			{
				Debug.LogError("The AssetBundle '" + this.name + "' has been unloaded: cannot load " + name + ".");
				return null;
			}
			string file = FindAssetFile(name);
			return file == null ? null : m_Loaded.Load(file, type);
		}

		/// <summary>The names (paths relative to the bundle folder, with '/') of every asset in the bundle.</summary>
		public string[] GetAllAssetNames()
		{
			if (m_Unloaded || !Directory.Exists(m_Folder))
			{
				return new string[0];
			}
			List<string> names = new List<string>();
			foreach (string file in Directory.EnumerateFiles(m_Folder, "*", SearchOption.AllDirectories))
			{
				if (!file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
				{
					names.Add(Path.GetRelativePath(m_Folder, file).Replace(Path.DirectorySeparatorChar, '/'));
				}
			}
			names.Sort(StringComparer.Ordinal);
			return names.ToArray();
		}

		/// <summary>
		/// Unloads the bundle: it then compares equal to null and loads nothing more. With
		/// <paramref name="unloadAllLoadedObjects"/>, the assets loaded from it are destroyed too.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (m_Unloaded)
			{
				return;
			}
			m_Unloaded = true;
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in m_Loaded.All())
				{
					Component component = asset as Component;
					DestroyImmediate(component != null ? component.gameObject : asset);
				}
			}
			m_Loaded.Clear();
			DestroyImmediate(this);
		}

		private string FindAssetFile(string name)
		{
			if (string.IsNullOrEmpty(name) || !Directory.Exists(m_Folder))
			{
				return null;
			}

			string relative = name.Replace('\\', '/').TrimStart('/');
			string direct = Path.Combine(m_Folder, relative.Replace('/', Path.DirectorySeparatorChar));
			if (File.Exists(direct))
			{
				return direct;
			}

			string fileName = Path.GetFileName(relative);
			bool hasExtension = Path.HasExtension(fileName);
			List<string> files = new List<string>(Directory.EnumerateFiles(m_Folder, "*", SearchOption.AllDirectories));
			files.Sort(StringComparer.Ordinal);
			string byName = null;
			foreach (string file in files)
			{
				if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				string fileRelative = Path.GetRelativePath(m_Folder, file).Replace(Path.DirectorySeparatorChar, '/');
				if (string.Equals(fileRelative, relative, StringComparison.OrdinalIgnoreCase)
					|| (!hasExtension && string.Equals(StripExtension(fileRelative), relative, StringComparison.OrdinalIgnoreCase)))
				{
					return file;
				}
				if (byName == null)
				{
					string candidateName = Path.GetFileName(file);
					if (string.Equals(candidateName, fileName, StringComparison.OrdinalIgnoreCase)
						|| (!hasExtension && string.Equals(Path.GetFileNameWithoutExtension(candidateName), fileName, StringComparison.OrdinalIgnoreCase)))
					{
						byName = file;
					}
				}
			}
			return byName;
		}

		private static string StripExtension(string path)
		{
			int dot = path.LastIndexOf('.');
			int slash = path.LastIndexOf('/');
			return dot > slash ? path.Substring(0, dot) : path;
		}
	}
}
