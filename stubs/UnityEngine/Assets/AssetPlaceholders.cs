// Part of the stand-in for Unity's asset loading (the Unity host is not available here): makes the objects that asset files
// stand for, for Resources.Load and AssetBundle.LoadAsset.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Turns an asset file into an object of the asked type, named after the file (without its extension):
	/// <list type="bullet">
	/// <item>GameObject: a new empty GameObject; a Component type: a new GameObject carrying that component.</item>
	/// <item>Texture / Texture2D: a Texture2D whose size is read from the PNG header (1 x 1 when the file is not a PNG);
	/// RenderTexture likewise; Sprite: a sprite covering such a texture.</item>
	/// <item>A ScriptableObject type: read from the file when it is a Unity YAML asset, else a new blank instance.</item>
	/// <item>VideoClip: 640 x 360, 1 second. Any other concrete Object type: a new blank instance.</item>
	/// <item>Object itself: the type is chosen from the extension (images: Texture2D, videos: VideoClip, .mat: Material,
	/// .controller: RuntimeAnimatorController, a YAML .asset: its ScriptableObject, anything else: GameObject).</item>
	/// </list>
	/// Returns null when the asked type cannot be made (abstract) or a YAML asset is not of that type.
	/// </summary>
	internal static class AssetPlaceholders
	{
		public const int kDefaultTextureSize = 1;

		private static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".bmp", ".gif", ".tif", ".tiff", ".exr", ".hdr" };
		private static readonly string[] s_VideoExtensions = { ".mp4", ".m4v", ".mov", ".webm", ".ogv", ".avi", ".mpg", ".mpeg", ".wmv", ".asf", ".dv", ".vp8" };

		public static Object Create(string filePath, Type requested)
		{
			string assetName = Path.GetFileNameWithoutExtension(filePath);
			Type type = requested == null || requested == typeof(Object) ? InferType(filePath) : requested;

			Object result;
			if (type == typeof(GameObject))
			{
				result = new GameObject(assetName);
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || type == typeof(Transform) || type == typeof(RectTransform))
				{
					GameObject holder = new GameObject(assetName);
					return type.IsInstanceOfType(holder.transform) ? holder.transform : null;
				}
				result = new GameObject(assetName).AddComponent(type);
			}
			else if (type == typeof(Texture) || type == typeof(Texture2D))
			{
				result = CreateTexture(filePath);
			}
			else if (type == typeof(RenderTexture))
			{
				Texture2D size = CreateTexture(filePath);
				result = new RenderTexture(size.width, size.height, 0);
			}
			else if (type == typeof(Sprite))
			{
				Texture2D texture = CreateTexture(filePath);
				texture.name = assetName;
				result = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			}
			else if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				if (UnityYamlAsset.IsYamlFile(filePath))
				{
					return LoadYaml(filePath, type);
				}
				result = ScriptableObject.CreateInstance(type);
			}
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(AssetBundle))
			{
				result = (Object)SerializedFields.CreateInstance(type);
			}
			else
			{
				return null;
			}

			if (result != null)
			{
				result.name = assetName;
			}
			return result;
		}

		/// <summary>Reads a Unity YAML asset; null unless its class is <paramref name="requested"/> (or derives from it).</summary>
		public static Object LoadYaml(string filePath, Type requested)
		{
			object loaded = UnityYamlAsset.Load(filePath, type =>
			{
				if (!typeof(ScriptableObject).IsAssignableFrom(type))
				{
					Debug.LogError("The asset " + filePath + " is a " + type.FullName + ", which the stand-in can only load as part of a prefab.");
					return null;
				}
				return ScriptableObject.Construct(type);
			});

			ScriptableObject asset = loaded as ScriptableObject;
			if (asset == null)
			{
				return null;
			}
			SerializedFields.InitializeFields(asset, asset.GetType(), 0);
			if (string.IsNullOrEmpty(asset.name))
			{
				asset.name = Path.GetFileNameWithoutExtension(filePath);
			}
			ScriptableObject.Wake(asset);
			if (requested != null && !requested.IsInstanceOfType(asset))
			{
				return null;
			}
			return asset;
		}

		private static Type InferType(string filePath)
		{
			string extension = Path.GetExtension(filePath).ToLowerInvariant();
			if (Array.IndexOf(s_ImageExtensions, extension) >= 0)
			{
				return typeof(Texture2D);
			}
			if (Array.IndexOf(s_VideoExtensions, extension) >= 0)
			{
				return typeof(Video.VideoClip);
			}
			if (extension == ".mat")
			{
				return typeof(Material);
			}
			if (extension == ".controller" || extension == ".overridecontroller")
			{
				return typeof(RuntimeAnimatorController);
			}
			if (extension == ".asset" && UnityYamlAsset.IsYamlFile(filePath))
			{
				return typeof(ScriptableObject);
			}
			return typeof(GameObject);
		}

		private static Texture2D CreateTexture(string filePath)
		{
			int width;
			int height;
			if (!TryReadPngSize(filePath, out width, out height))
			{
				width = kDefaultTextureSize;
				height = kDefaultTextureSize;
			}
			Texture2D texture = new Texture2D(width, height);
			texture.name = Path.GetFileNameWithoutExtension(filePath);
			return texture;
		}

		/// <summary>Reads the width and height of a PNG file from its IHDR chunk.</summary>
		public static bool TryReadPngSize(string filePath, out int width, out int height)
		{
			width = 0;
			height = 0;
			byte[] header = new byte[24];
			try
			{
				using (FileStream stream = File.OpenRead(filePath))
				{
					int read = 0;
					while (read < header.Length)
					{
						int count = stream.Read(header, read, header.Length - read);
						if (count <= 0)
						{
							return false;
						}
						read += count;
					}
				}
			}
			catch (IOException)
			{
				return false;
			}

			byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
			for (int i = 0; i < signature.Length; i++)
			{
				if (header[i] != signature[i])
				{
					return false;
				}
			}
			if (header[12] != 'I' || header[13] != 'H' || header[14] != 'D' || header[15] != 'R')
			{
				return false;
			}
			width = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
			height = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
			return width > 0 && height > 0;
		}
	}
}
