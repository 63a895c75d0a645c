// Part of the stand-in for Unity's asset loading (the Unity host is not available here): reads a ScriptableObject or MonoBehaviour
// asset written in Unity's YAML text format, for Resources.Load and AssetBundle.LoadAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Reads the first MonoBehaviour document of a Unity YAML asset file:
	/// <code>
	/// --- !u!114 &amp;11400000
	/// MonoBehaviour:
	///   m_Name: UI Settings
	///   m_EditorClassIdentifier: Carbon.UI.Unity::Carbon.UI.Unity.UISettings
	///   m_StyleFolder: UI/Styles
	///   m_DefaultIcon: {fileID: 0}
	/// </code>
	/// The class comes from <c>m_EditorClassIdentifier: &lt;Assembly&gt;::&lt;Namespace.Type&gt;</c> (looked up in the loaded
	/// assemblies, the named one first). The object is created, then each <c>m_Field: value</c> line fills the serialized
	/// field of that name (public or [SerializeField]): strings (plain, 'single' or "double" quoted, folded over lines),
	/// numbers, bools (0/1), enums (number or name), flow mappings such as <c>{x: 1, y: 2}</c> for structs and
	/// [Serializable] classes, block or flow sequences for arrays and List&lt;T&gt;. An object reference is null:
	/// <c>{fileID: 0}</c> means none, and references to other assets cannot be followed (a warning is logged).
	/// Keys with no matching serialized field are skipped.
	/// </summary>
	internal static class UnityYamlAsset
	{
		private static readonly HashSet<string> s_HeaderKeys = new HashSet<string>(StringComparer.Ordinal)
		{
			"m_ObjectHideFlags", "m_CorrespondingSourceObject", "m_PrefabInstance", "m_PrefabAsset", "m_PrefabParentObject",
			"m_PrefabInternal", "m_GameObject", "m_Enabled", "m_EditorHideFlags", "m_Script", "m_Name", "m_EditorClassIdentifier",
		};

		/// <summary>Whether the file starts like a Unity YAML text asset.</summary>
		public static bool IsYamlFile(string path)
		{
			try
			{
				using (StreamReader reader = new StreamReader(path))
				{
					string first = reader.ReadLine();
					return first != null && (first.StartsWith("%YAML", StringComparison.Ordinal) || first.StartsWith("--- !u!", StringComparison.Ordinal));
				}
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// Creates the object the asset describes, or null (with a logged error) when the file holds no MonoBehaviour
		/// document or its class cannot be found. <paramref name="create"/> makes the instance of the found class.
		/// </summary>
		public static object Load(string path, Func<Type, object> create)
		{
			string[] lines = File.ReadAllLines(path);
			int start = FindMonoBehaviourDocument(lines);
			if (start < 0)
			{
				Debug.LogError("The asset " + path + " holds no MonoBehaviour/ScriptableObject document.");
				return null;
			}

			int index = start + 1;
			List<KeyValuePair<string, Node>> mapping = new Parser(lines, path).ParseMapping(ref index, 2);

			string classIdentifier = null;
			string objectName = null;
			foreach (KeyValuePair<string, Node> entry in mapping)
			{
				if (entry.Key == "m_EditorClassIdentifier")
				{
					classIdentifier = entry.Value.Scalar;
				}
				else if (entry.Key == "m_Name")
				{
					objectName = entry.Value.Scalar;
				}
			}

			Type type = FindType(classIdentifier);
			if (type == null)
			{
				Debug.LogError("The asset " + path + " names a class that cannot be found (m_EditorClassIdentifier: " + (classIdentifier ?? "none") + ").");
				return null;
			}

			object instance = create(type);
			if (instance == null)
			{
				return null;
			}

			Object unityObject = instance as Object;
			if (unityObject != null && objectName != null)
			{
				unityObject.name = objectName;
			}

			foreach (KeyValuePair<string, Node> entry in mapping)
			{
				if (s_HeaderKeys.Contains(entry.Key))
				{
					continue;
				}
				FieldInfo field = FindSerializedField(type, entry.Key);
				if (field != null)
				{
					field.SetValue(instance, Convert(entry.Value, field.FieldType, path, entry.Key));
				}
			}
			return instance;
		}

		private static int FindMonoBehaviourDocument(string[] lines)
		{
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].TrimEnd() == "MonoBehaviour:")
				{
					return i;
				}
			}
			return -1;
		}

		private static Type FindType(string classIdentifier)
		{
			if (string.IsNullOrEmpty(classIdentifier))
			{
				return null;
			}
			string assemblyName = null;
			string typeName = classIdentifier.Trim();
			int separator = typeName.IndexOf("::", StringComparison.Ordinal);
			if (separator >= 0)
			{
				assemblyName = typeName.Substring(0, separator);
				typeName = typeName.Substring(separator + 2);
			}

			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			if (assemblyName != null)
			{
				foreach (Assembly assembly in assemblies)
				{
					if (assembly.GetName().Name == assemblyName)
					{
						Type found = assembly.GetType(typeName, false);
						if (found != null)
						{
							return found;
						}
					}
				}
			}
			foreach (Assembly assembly in assemblies)
			{
				Type found = assembly.GetType(typeName, false);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private static FieldInfo FindSerializedField(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, flags);
				if (field != null)
				{
					return IsSerialized(field) ? field : null;
				}
			}
			return null;
		}

		private static bool IsSerialized(FieldInfo field)
		{
			if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
		}

		// ---------------------------------------------------------------- conversion

		private static object Convert(Node node, Type type, string path, string key)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				string fileId = node.Map != null ? node.Get("fileID") : null;
				if (fileId != null && fileId.Trim() != "0")
				{
					Debug.LogWarning("The asset " + path + " refers to another asset in " + key + "; the stand-in cannot follow asset references, so it stays null.");
				}
				return null;
			}

			if (type == typeof(string))
			{
				return node.Scalar ?? string.Empty;
			}

			if (type.IsEnum)
			{
				string text = (node.Scalar ?? "0").Trim();
				long number;
				if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
				{
					return Enum.ToObject(type, number);
				}
				return Enum.Parse(type, text, true);
			}

			if (type == typeof(bool))
			{
				string text = (node.Scalar ?? "0").Trim();
				return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
			}

			if (type.IsPrimitive || type == typeof(decimal))
			{
				return ParseNumber((node.Scalar ?? "0").Trim(), type);
			}

			if (type.IsArray)
			{
				Type elementType = type.GetElementType();
				List<Node> items = node.Seq ?? new List<Node>();
				Array array = Array.CreateInstance(elementType, items.Count);
				for (int i = 0; i < items.Count; i++)
				{
					array.SetValue(Convert(items[i], elementType, path, key), i);
				}
				return array;
			}

			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type elementType = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				if (node.Seq != null)
				{
					foreach (Node item in node.Seq)
					{
						list.Add(Convert(item, elementType, path, key));
					}
				}
				return list;
			}

			if (node.Map == null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}

			object value = Activator.CreateInstance(type, true);
			foreach (KeyValuePair<string, Node> entry in node.Map)
			{
				FieldInfo field = FindMemberField(type, entry.Key);
				if (field != null)
				{
					field.SetValue(value, Convert(entry.Value, field.FieldType, path, key + "." + entry.Key));
					continue;
				}
				PropertyInfo property = type.GetProperty(entry.Key, BindingFlags.Instance | BindingFlags.Public);
				if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
				{
					property.SetValue(value, Convert(entry.Value, property.PropertyType, path, key + "." + entry.Key));
				}
			}
			return value;
		}

		// Fields of a nested value: serialized fields, or (for engine structs such as Vector2 and Color) public fields.
		private static FieldInfo FindMemberField(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, flags);
				if (field != null)
				{
					return IsSerialized(field) ? field : null;
				}
			}
			return null;
		}

		private static object ParseNumber(string text, Type type)
		{
			if (type == typeof(float) || type == typeof(double))
			{
				double number;
				if (text == "Infinity" || text == "+Infinity")
				{
					number = double.PositiveInfinity;
				}
				else if (text == "-Infinity")
				{
					number = double.NegativeInfinity;
				}
				else if (text == "NaN")
				{
					number = double.NaN;
				}
				else
				{
					number = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
				}
				return type == typeof(float) ? (object)(float)number : number;
			}
			if (type == typeof(char))
			{
				return (char)int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
			}
			return System.Convert.ChangeType(decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
		}

		// ---------------------------------------------------------------- parsing

		// A YAML node: a scalar, a mapping (keys in order) or a sequence.
		private sealed class Node
		{
			public string Scalar;
			public List<KeyValuePair<string, Node>> Map;
			public List<Node> Seq;

			public string Get(string key)
			{
				if (Map == null)
				{
					return null;
				}
				foreach (KeyValuePair<string, Node> entry in Map)
				{
					if (entry.Key == key)
					{
						return entry.Value.Scalar;
					}
				}
				return null;
			}
		}

		// The block-style YAML subset Unity writes: mappings by indentation, sequences ("- item") at the key's indentation
		// or deeper, flow mappings/sequences on one line, plain and quoted scalars possibly folded over following lines.
		private sealed class Parser
		{
			private readonly string[] m_Lines;
			private readonly string m_Path;

			public Parser(string[] lines, string path)
			{
				m_Lines = lines;
				m_Path = path;
			}

			public List<KeyValuePair<string, Node>> ParseMapping(ref int index, int indent)
			{
				List<KeyValuePair<string, Node>> result = new List<KeyValuePair<string, Node>>();
				while (index < m_Lines.Length)
				{
					string line = m_Lines[index];
					if (IsBlank(line))
					{
						index++;
						continue;
					}
					int lineIndent = Indent(line);
					if (lineIndent != indent || line.StartsWith("---", StringComparison.Ordinal))
					{
						break;
					}
					string content = line.Substring(indent);
					if (content.StartsWith("- ", StringComparison.Ordinal) || content == "-")
					{
						break;
					}
					int colon = FindKeyColon(content);
					if (colon < 0)
					{
						throw new FormatException("Unexpected line " + (index + 1) + " in " + m_Path + ": " + line);
					}
					string key = content.Substring(0, colon).Trim();
					string rest = content.Substring(colon + 1).Trim();
					index++;
					result.Add(new KeyValuePair<string, Node>(key, ParseValue(rest, ref index, indent)));
				}
				return result;
			}

			// The value of a key whose text after the colon is rest (the key sat at the given indentation).
			private Node ParseValue(string rest, ref int index, int indent)
			{
				if (rest.Length > 0)
				{
					return ParseInline(rest, ref index, indent);
				}

				int next = SkipBlank(index);
				if (next >= m_Lines.Length)
				{
					return new Node { Scalar = string.Empty };
				}
				string nextLine = m_Lines[next];
				int nextIndent = Indent(nextLine);
				string nextContent = nextLine.Substring(nextIndent);
				bool isItem = nextContent.StartsWith("- ", StringComparison.Ordinal) || nextContent == "-";
				if (isItem && nextIndent >= indent)
				{
					index = next;
					return new Node { Seq = ParseSequence(ref index, nextIndent) };
				}
				if (nextIndent > indent)
				{
					index = next;
					return new Node { Map = ParseMapping(ref index, nextIndent) };
				}
				return new Node { Scalar = string.Empty };
			}

			private List<Node> ParseSequence(ref int index, int indent)
			{
				List<Node> items = new List<Node>();
				while (index < m_Lines.Length)
				{
					string line = m_Lines[index];
					if (IsBlank(line))
					{
						index++;
						continue;
					}
					if (Indent(line) != indent)
					{
						break;
					}
					string content = line.Substring(indent);
					if (!(content.StartsWith("- ", StringComparison.Ordinal) || content == "-"))
					{
						break;
					}
					string item = content.Length > 1 ? content.Substring(2) : string.Empty;
					int itemIndent = indent + 2;
					int colon = FindKeyColon(item);
					if (item.Length > 0 && colon > 0 && item[0] != '{' && item[0] != '[' && item[0] != '"' && item[0] != '\'')
					{
						// "- key: value" starts a mapping whose other keys follow at indent + 2
						itemIndent += item.Length - item.TrimStart().Length;
						m_Lines[index] = new string(' ', itemIndent) + item.TrimStart();
						items.Add(new Node { Map = ParseMapping(ref index, itemIndent) });
						continue;
					}
					index++;
					items.Add(item.Trim().Length > 0 ? ParseInline(item.Trim(), ref index, indent) : ParseValue(string.Empty, ref index, indent));
				}
				return items;
			}

			private Node ParseInline(string text, ref int index, int indent)
			{
				if (text[0] == '{' || text[0] == '[')
				{
					int position = 0;
					return ParseFlow(text, ref position);
				}
				if (text[0] == '"')
				{
					return new Node { Scalar = ReadDoubleQuoted(text, ref index) };
				}
				if (text[0] == '\'')
				{
					return new Node { Scalar = ReadSingleQuoted(text, ref index) };
				}
				return new Node { Scalar = ReadPlain(text, ref index, indent) };
			}

			// A plain scalar continues on following lines indented deeper than its key (folded: one line break = a space).
			private string ReadPlain(string first, ref int index, int indent)
			{
				StringBuilder builder = new StringBuilder(StripComment(first));
				int pendingBreaks = 0;
				while (index < m_Lines.Length)
				{
					string line = m_Lines[index];
					if (IsBlank(line))
					{
						pendingBreaks++;
						index++;
						continue;
					}
					if (Indent(line) <= indent)
					{
						break;
					}
					builder.Append(pendingBreaks > 0 ? new string('\n', pendingBreaks) : " ");
					pendingBreaks = 0;
					builder.Append(StripComment(line.Trim()));
					index++;
				}
				return builder.ToString();
			}

			private string ReadSingleQuoted(string first, ref int index)
			{
				string text = GatherQuoted(first, '\'', ref index);
				StringBuilder builder = new StringBuilder();
				for (int i = 1; i < text.Length; i++)
				{
					char c = text[i];
					if (c == '\'')
					{
						if (i + 1 < text.Length && text[i + 1] == '\'')
						{
							builder.Append('\'');
							i++;
							continue;
						}
						break;
					}
					builder.Append(c);
				}
				return builder.ToString();
			}

			private string ReadDoubleQuoted(string first, ref int index)
			{
				string text = GatherQuoted(first, '"', ref index);
				StringBuilder builder = new StringBuilder();
				for (int i = 1; i < text.Length; i++)
				{
					char c = text[i];
					if (c == '"')
					{
						break;
					}
					if (c != '\\' || i + 1 >= text.Length)
					{
						builder.Append(c);
						continue;
					}
					char e = text[++i];
					switch (e)
					{
						case 'n': builder.Append('\n'); break;
						case 't': builder.Append('\t'); break;
						case 'r': builder.Append('\r'); break;
						case '0': builder.Append('\0'); break;
						case '"': builder.Append('"'); break;
						case '\\': builder.Append('\\'); break;
						case '/': builder.Append('/'); break;
						case ' ': builder.Append(' '); break;
						case '\u0001':
							// escaped line break (joined without a space)
							break;
						case 'x':
							builder.Append((char)int.Parse(text.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
							i += 2;
							break;
						case 'u':
							builder.Append((char)int.Parse(text.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
							i += 4;
							break;
						default:
							builder.Append('\\').Append(e);
							break;
					}
				}
				return builder.ToString();
			}

			// Joins the lines of a quoted scalar (folded: one line break = a space, an empty line = a line break; a
			// backslash at the end of a line in a double-quoted scalar joins without a space) up to its closing quote.
			private string GatherQuoted(string first, char quote, ref int index)
			{
				StringBuilder builder = new StringBuilder(first);
				int pendingBreaks = 0;
				while (!IsClosed(builder.ToString(), quote) && index < m_Lines.Length)
				{
					string line = m_Lines[index++].Trim();
					if (line.Length == 0)
					{
						pendingBreaks++;
						continue;
					}
					if (quote == '"' && builder.Length > 0 && builder[builder.Length - 1] == '\\' && !EndsWithEscapedBackslash(builder))
					{
						builder[builder.Length - 1] = '\\';
						builder.Append('\u0001');
					}
					else
					{
						builder.Append(pendingBreaks > 0 ? new string('\n', pendingBreaks) : " ");
					}
					pendingBreaks = 0;
					builder.Append(line);
				}
				return builder.ToString();
			}

			private static bool EndsWithEscapedBackslash(StringBuilder builder)
			{
				int count = 0;
				for (int i = builder.Length - 1; i >= 0 && builder[i] == '\\'; i--)
				{
					count++;
				}
				return count % 2 == 0;
			}

			private static bool IsClosed(string text, char quote)
			{
				for (int i = 1; i < text.Length; i++)
				{
					char c = text[i];
					if (quote == '"' && c == '\\')
					{
						i++;
						continue;
					}
					if (c == quote)
					{
						if (quote == '\'' && i + 1 < text.Length && text[i + 1] == '\'')
						{
							i++;
							continue;
						}
						return true;
					}
				}
				return false;
			}

			private Node ParseFlow(string text, ref int position)
			{
				SkipSpaces(text, ref position);
				if (position >= text.Length)
				{
					return new Node { Scalar = string.Empty };
				}
				char open = text[position];
				if (open == '{')
				{
					position++;
					List<KeyValuePair<string, Node>> map = new List<KeyValuePair<string, Node>>();
					while (true)
					{
						SkipSpaces(text, ref position);
						if (position >= text.Length)
						{
							break;
						}
						if (text[position] == '}')
						{
							position++;
							break;
						}
						int colon = text.IndexOf(':', position);
						if (colon < 0)
						{
							throw new FormatException("Bad flow mapping in " + m_Path + ": " + text);
						}
						string key = text.Substring(position, colon - position).Trim();
						position = colon + 1;
						Node value = ParseFlow(text, ref position);
						map.Add(new KeyValuePair<string, Node>(key, value));
						SkipSpaces(text, ref position);
						if (position < text.Length && text[position] == ',')
						{
							position++;
						}
					}
					return new Node { Map = map };
				}
				if (open == '[')
				{
					position++;
					List<Node> seq = new List<Node>();
					while (true)
					{
						SkipSpaces(text, ref position);
						if (position >= text.Length)
						{
							break;
						}
						if (text[position] == ']')
						{
							position++;
							break;
						}
						seq.Add(ParseFlow(text, ref position));
						SkipSpaces(text, ref position);
						if (position < text.Length && text[position] == ',')
						{
							position++;
						}
					}
					return new Node { Seq = seq };
				}
				if (open == '"' || open == '\'')
				{
					int end = position + 1;
					while (end < text.Length && text[end] != open)
					{
						end += text[end] == '\\' && open == '"' ? 2 : 1;
					}
					int dummy = 0;
					string quoted = text.Substring(position, Math.Min(end + 1, text.Length) - position);
					position = Math.Min(end + 1, text.Length);
					return new Node { Scalar = open == '"' ? ReadDoubleQuoted(quoted, ref dummy) : ReadSingleQuoted(quoted, ref dummy) };
				}
				int stop = position;
				while (stop < text.Length && text[stop] != ',' && text[stop] != '}' && text[stop] != ']')
				{
					stop++;
				}
				string scalar = text.Substring(position, stop - position).Trim();
				position = stop;
				return new Node { Scalar = scalar };
			}

			private static void SkipSpaces(string text, ref int position)
			{
				while (position < text.Length && char.IsWhiteSpace(text[position]))
				{
					position++;
				}
			}

			private int SkipBlank(int index)
			{
				while (index < m_Lines.Length && IsBlank(m_Lines[index]))
				{
					index++;
				}
				return index;
			}

			// The colon that ends a mapping key: followed by a space or the end of the line, outside quotes and brackets.
			private static int FindKeyColon(string content)
			{
				if (content.Length == 0 || content[0] == '{' || content[0] == '[' || content[0] == '"' || content[0] == '\'')
				{
					return -1;
				}
				for (int i = 0; i < content.Length; i++)
				{
					char c = content[i];
					if (c == ':' && (i + 1 == content.Length || content[i + 1] == ' '))
					{
						return i;
					}
					if (c == '{' || c == '[' || c == '"' || c == '\'' || c == '#')
					{
						return -1;
					}
				}
				return -1;
			}

			private static string StripComment(string text)
			{
				int hash = text.IndexOf(" #", StringComparison.Ordinal);
				return hash >= 0 ? text.Substring(0, hash).TrimEnd() : text;
			}

			private static bool IsBlank(string line)
			{
				string trimmed = line.Trim();
				return trimmed.Length == 0 || trimmed[0] == '#';
			}

			private static int Indent(string line)
			{
				int count = 0;
				while (count < line.Length && line[count] == ' ')
				{
					count++;
				}
				return count;
			}
		}
	}
}
