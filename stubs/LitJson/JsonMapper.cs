// Replacement for LitJson's LitJson.JsonMapper (LitJson is not served by the package registry); written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace LitJson
{
	/// <summary>
	/// Maps JSON text onto plain .NET objects. The text is parsed by System.Text.Json; the elements are then
	/// written by reflection into public instance fields and public settable properties whose names match the
	/// JSON keys exactly. Keys with no matching member are skipped, as are members marked
	/// <c>[JsonIgnore(JsonIgnore.FromJson)]</c>. Nested objects, lists/arrays, enums (from numbers or names),
	/// strings, booleans and numbers are supported. Malformed JSON or a value that does not fit its member
	/// raises <see cref="System.Text.Json.JsonException"/>.
	/// </summary>
	public static class JsonMapper
	{
		private static readonly JsonDocumentOptions kDocumentOptions = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip,
		};

		public static T ToObject<T>(TextReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException(nameof(reader));
			}

			using (JsonDocument document = JsonDocument.Parse(reader.ReadToEnd(), kDocumentOptions))
			{
				return (T)ReadValue(document.RootElement, typeof(T), "$");
			}
		}

		private static object ReadValue(JsonElement element, Type type, string path)
		{
			if (element.ValueKind == JsonValueKind.Null)
			{
				if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
				{
					throw Mismatch(path, type, element);
				}
				return null;
			}

			Type underlying = Nullable.GetUnderlyingType(type);
			if (underlying != null)
			{
				type = underlying;
			}

			if (type == typeof(object))
			{
				throw new JsonException(string.Format("{0}: cannot map JSON onto a member of type object", path));
			}
			if (type == typeof(string))
			{
				if (element.ValueKind != JsonValueKind.String)
				{
					throw Mismatch(path, type, element);
				}
				return element.GetString();
			}
			if (type == typeof(bool))
			{
				if (element.ValueKind != JsonValueKind.True && element.ValueKind != JsonValueKind.False)
				{
					throw Mismatch(path, type, element);
				}
				return element.GetBoolean();
			}
			if (type.IsEnum)
			{
				return ReadEnum(element, type, path);
			}
			if (type.IsPrimitive || type == typeof(decimal))
			{
				return ReadNumber(element, type, path);
			}
			if (type.IsArray)
			{
				Type elementType = type.GetElementType();
				IList items = ReadList(element, elementType, path);
				Array array = Array.CreateInstance(elementType, items.Count);
				items.CopyTo(array, 0);
				return array;
			}

			Type listElementType = GetListElementType(type);
			if (listElementType != null)
			{
				return ReadList(element, listElementType, path);
			}

			return ReadObject(element, type, path);
		}

		private static object ReadEnum(JsonElement element, Type type, string path)
		{
			if (element.ValueKind == JsonValueKind.Number)
			{
				if (!element.TryGetInt64(out long number))
				{
					throw Mismatch(path, type, element);
				}
				return Enum.ToObject(type, number);
			}
			if (element.ValueKind == JsonValueKind.String)
			{
				if (!Enum.TryParse(type, element.GetString(), false, out object value))
				{
					throw new JsonException(string.Format("{0}: '{1}' is not a value of {2}", path, element.GetString(), type.FullName));
				}
				return value;
			}
			throw Mismatch(path, type, element);
		}

		private static object ReadNumber(JsonElement element, Type type, string path)
		{
			if (element.ValueKind != JsonValueKind.Number)
			{
				throw Mismatch(path, type, element);
			}

			try
			{
				if (type == typeof(float) || type == typeof(double))
				{
					return Convert.ChangeType(element.GetDouble(), type, CultureInfo.InvariantCulture);
				}
				if (type == typeof(decimal))
				{
					return element.GetDecimal();
				}
				if (type == typeof(ulong))
				{
					return element.GetUInt64();
				}
				if (type == typeof(char))
				{
					return checked((char)element.GetUInt16());
				}
				// Remaining integral types: read exactly (no fractional part), then range-checked conversion.
				return Convert.ChangeType(element.GetInt64(), type, CultureInfo.InvariantCulture);
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
			{
				throw new JsonException(string.Format("{0}: {1} does not fit {2}", path, element.GetRawText(), type.FullName), e);
			}
		}

		private static IList ReadList(JsonElement element, Type elementType, string path)
		{
			if (element.ValueKind != JsonValueKind.Array)
			{
				throw Mismatch(path, typeof(List<>).MakeGenericType(elementType), element);
			}

			IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
			int index = 0;
			foreach (JsonElement item in element.EnumerateArray())
			{
				list.Add(ReadValue(item, elementType, path + "[" + index + "]"));
				++index;
			}
			return list;
		}

		private static object ReadObject(JsonElement element, Type type, string path)
		{
			if (element.ValueKind != JsonValueKind.Object)
			{
				throw Mismatch(path, type, element);
			}
			if (type.IsAbstract || type.IsInterface || (!type.IsValueType && type.GetConstructor(Type.EmptyTypes) == null))
			{
				throw new JsonException(string.Format("{0}: cannot create an instance of {1}", path, type.FullName));
			}

			object target = Activator.CreateInstance(type);
			foreach (JsonProperty property in element.EnumerateObject())
			{
				string memberPath = path + "." + property.Name;

				FieldInfo field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public);
				if (field != null && !field.IsInitOnly && !IsIgnored(field))
				{
					field.SetValue(target, ReadValue(property.Value, field.FieldType, memberPath));
					continue;
				}

				PropertyInfo member = FindProperty(type, property.Name);
				if (member != null && member.GetIndexParameters().Length == 0 && member.SetMethod != null && member.SetMethod.IsPublic && !IsIgnored(member))
				{
					member.SetValue(target, ReadValue(property.Value, member.PropertyType, memberPath));
				}
			}
			return target;
		}

		private static PropertyInfo FindProperty(Type type, string name)
		{
			// Walk up the hierarchy so that a `new` redeclaration in a derived class does not make the lookup ambiguous.
			for (Type current = type; current != null; current = current.BaseType)
			{
				PropertyInfo property = current.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (property != null)
				{
					return property;
				}
			}
			return null;
		}

		private static bool IsIgnored(MemberInfo member)
		{
			JsonIgnore ignore = member.GetCustomAttribute<JsonIgnore>(true);
			return ignore != null && (ignore.Usage & JsonIgnore.FromJson) != 0;
		}

		private static Type GetListElementType(Type type)
		{
			if (!type.IsGenericType)
			{
				return null;
			}

			Type definition = type.GetGenericTypeDefinition();
			if (definition == typeof(List<>) || definition == typeof(IList<>) || definition == typeof(ICollection<>)
				|| definition == typeof(IEnumerable<>) || definition == typeof(IReadOnlyList<>) || definition == typeof(IReadOnlyCollection<>))
			{
				return type.GetGenericArguments()[0];
			}
			return null;
		}

		private static JsonException Mismatch(string path, Type type, JsonElement element)
		{
			return new JsonException(string.Format("{0}: a JSON {1} cannot be mapped onto {2}", path, element.ValueKind, type.FullName));
		}
	}
}
