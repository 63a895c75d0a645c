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
	/// Maps JSON text (parsed by System.Text.Json) onto plain objects: public fields and settable properties by name,
	/// nested objects, lists and arrays, enums from numbers or names; members marked [JsonIgnore(FromJson)] are left alone.
	/// </summary>
	public static class JsonMapper
	{
		public static T ToObject<T>(TextReader reader)
		{
			using (JsonDocument document = JsonDocument.Parse(reader.ReadToEnd()))
			{
				return (T)ReadValue(document.RootElement, typeof(T));
			}
		}

		private static object ReadValue(JsonElement element, Type type)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Null:
					return null;
				case JsonValueKind.True:
				case JsonValueKind.False:
					return element.GetBoolean();
				case JsonValueKind.String:
					return type.IsEnum ? Enum.Parse(type, element.GetString()) : element.GetString();
				case JsonValueKind.Number:
					return type.IsEnum ? Enum.ToObject(type, element.GetInt64()) : Convert.ChangeType(element.GetDouble(), type, CultureInfo.InvariantCulture);
				case JsonValueKind.Array:
					return ReadList(element, type);
				default:
					return ReadObject(element, type);
			}
		}

		private static object ReadList(JsonElement element, Type type)
		{
			Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
			foreach (JsonElement item in element.EnumerateArray())
			{
				list.Add(ReadValue(item, itemType));
			}

			if (!type.IsArray)
			{
				return list;
			}
			Array array = Array.CreateInstance(itemType, list.Count);
			list.CopyTo(array, 0);
			return array;
		}

		/// <summary>
		/// A JSON object fills only named fields and properties here, so a dictionary target stays
		/// empty, unlike LitJson, which fills IDictionary types key by key.
		/// </summary>
		private static object ReadObject(JsonElement element, Type type)
		{
			object target = Activator.CreateInstance(type);
			foreach (JsonProperty property in element.EnumerateObject())
			{
				FieldInfo field = type.GetField(property.Name);
				PropertyInfo member = field == null ? type.GetProperty(property.Name) : null;
				if (field != null && !IsIgnored(field))
				{
					field.SetValue(target, ReadValue(property.Value, field.FieldType));
				}
				else if (member != null && member.CanWrite && !IsIgnored(member))
				{
					member.SetValue(target, ReadValue(property.Value, member.PropertyType));
				}
			}
			return target;
		}

		private static bool IsIgnored(MemberInfo member)
		{
			JsonIgnore ignore = member.GetCustomAttribute<JsonIgnore>();
			return ignore != null && (ignore.Usage & JsonIgnore.FromJson) != 0;
		}
	}
}
