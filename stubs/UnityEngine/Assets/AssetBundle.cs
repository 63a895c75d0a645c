// Stand-in for Unity's UnityEngine.AssetBundle (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// A bundle of assets. In the stand-in a bundle is a folder and each file in it is an asset, named by its file name.
	/// Loading an asset gives a blank placeholder of the asked type named after the file (see <see cref="LoadAsset{T}"/>).
	/// </summary>
	public class AssetBundle : Object
	{
		private readonly string m_Folder;
		private readonly List<Object> m_Loaded = new List<Object>();

		private AssetBundle(string folder)
		{
			m_Folder = folder;
			name = Path.GetFileName(folder);
		}

		/// <summary>The bundle of the folder <paramref name="path"/>, or null when there is no such folder.</summary>
		public static AssetBundle LoadFromFile(string path)
		{
			return Directory.Exists(path) ? new AssetBundle(path) : null;
		}

		/// <summary>Starts loading the bundle of the folder <paramref name="path"/>; the request completes during the next <see cref="Host.RunFrame"/>.</summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			AssetBundleCreateRequest request = new AssetBundleCreateRequest(path);
			request.Start();
			return request;
		}

		/// <summary>
		/// A new <typeparamref name="T"/> named after the file <paramref name="name"/> of the bundle, or null when there is no
		/// such file: a GameObject is a new empty GameObject; a Texture a Texture2D sized from the file's PNG header (1 x 1 when
		/// the file is not a PNG); any other type (such as VideoClip) a new default instance.
		/// </summary>
		public T LoadAsset<T>(string name) where T : Object
		{
			string file = Path.Combine(m_Folder, name);
			if (!File.Exists(file))
			{
				return null;
			}

			// Each call makes a new object, even for a name loaded before; Unity returns the asset
			// already loaded.
			Object asset;
			if (typeof(T) == typeof(GameObject))
			{
				asset = new GameObject();
			}
			else if (typeof(T) == typeof(Texture) || typeof(T) == typeof(Texture2D))
			{
				asset = LoadTexture(file);
			}
			else
			{
				asset = (Object)Activator.CreateInstance(typeof(T));
			}
			asset.name = Path.GetFileNameWithoutExtension(file);
			asset.IsAsset = true;
			m_Loaded.Add(asset);
			return (T)asset;
		}

		/// <summary>Unloads the bundle (it then compares equal to null); with <paramref name="unloadAllLoadedObjects"/> the assets loaded from it are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object asset in m_Loaded)
				{
					DestroyImmediate(asset, true);
				}
			}
			m_Loaded.Clear();
			DestroyImmediate(this);
		}

		// A PNG file starts with 0x89 "PNG", then its IHDR chunk: "IHDR" at byte 12, big-endian width and height at bytes 16 and 20.
		private static Texture2D LoadTexture(string file)
		{
			byte[] bytes = File.ReadAllBytes(file);
			if (bytes.Length < 24 || Encoding.ASCII.GetString(bytes, 1, 3) != "PNG" || Encoding.ASCII.GetString(bytes, 12, 4) != "IHDR")
			{
				return new Texture2D(1, 1);
			}
			return new Texture2D(ReadBigEndian(bytes, 16), ReadBigEndian(bytes, 20));
		}

		private static int ReadBigEndian(byte[] bytes, int start)
		{
			return (bytes[start] << 24) | (bytes[start + 1] << 16) | (bytes[start + 2] << 8) | bytes[start + 3];
		}
	}
}
