// Stand-in for Unity's UnityEngine.Resources (the Unity host is not available here); written from this project's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Loads the ScriptableObject assets in <c>&lt;Application.dataPath&gt;/Resources</c>. <c>Load("a/b")</c> reads the Unity YAML
	/// file a/b.asset: the class is the one its <c>m_EditorClassIdentifier: &lt;Assembly&gt;::&lt;Namespace.Type&gt;</c> line names,
	/// and each <c>  m_Field: value</c> line sets the serialized field of that name to the plain value (string, number,
	/// bool written 0/1, enum); object references such as <c>{fileID: 0}</c> stay null. Other lines are skipped.
	/// </summary>
	public static class Resources
	{
		/// <summary>The asset at <paramref name="path"/> (no extension, '/' between folders), or null when there is no such file.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(Application.dataPath, "Resources", path + ".asset");
			if (!File.Exists(file))
			{
				return null;
			}

			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(file))
			{
				int colon = line.IndexOf(": ", StringComparison.Ordinal);
				if (line.StartsWith("  m_", StringComparison.Ordinal) && colon > 0)
				{
					values[line.Substring(2, colon - 2)] = line.Substring(colon + 2).Trim();
				}
			}

			string className;
			Type type = values.TryGetValue("m_EditorClassIdentifier", out className) ? FindType(className) : null;
			if (type == null)
			{
				return null;
			}
			ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type);
			foreach (KeyValuePair<string, string> entry in values)
			{
				FieldInfo field = FindSerializedField(type, entry.Key);
				if (field != null)
				{
					field.SetValue(asset, Parse(entry.Value, field.FieldType));
				}
			}
			string assetName;
			asset.name = values.TryGetValue("m_Name", out assetName) ? assetName : Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		// "<Assembly>::<Namespace.Type>", looked up in the loaded assemblies.
		private static Type FindType(string classIdentifier)
		{
			string typeName = classIdentifier.Substring(classIdentifier.IndexOf("::", StringComparison.Ordinal) + 2);
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(typeName);
				if (type != null)
				{
					return type;
				}
			}
			return null;
		}

		// A public or [SerializeField] instance field of the class or its bases.
		private static FieldInfo FindSerializedField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (field != null && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
				{
					return field;
				}
			}
			return null;
		}

		private static object Parse(string text, Type type)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				return null;
			}
			if (type == typeof(string))
			{
				return text;
			}
			if (type == typeof(bool))
			{
				return text == "1";
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text);
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
