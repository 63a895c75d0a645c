// Stand-in for Unity's serializer rules (which fields are serialized, how null ones are filled); written from this project's callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Serialized field of a script (a class outside the UnityEngine assembly): instance, not readonly, not [NonSerialized],
	// public or [SerializeField], of a serializable type (primitive, enum, string, UnityEngine.Object, the engine's value types
	// and classes, [Serializable] plain classes/structs outside System, and arrays / List<T> of those).
	// Engine classes (declared in this assembly) are treated as native: all their instance fields are their state, except
	// [NonSerialized] and delegate ones (runtime listeners), which Object.Instantiate does not copy.
	internal static class SerializedFields
	{
		internal static bool IsEngineType(Type type)
		{
			return type.Assembly == typeof(Object).Assembly;
		}

		internal static bool IsList(Type type)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
		}

		// The state fields of the type and its bases, up to the engine's own bookkeeping in Component, Behaviour and MonoBehaviour.
		internal static IEnumerable<FieldInfo> StateFields(Type type)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != typeof(object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(flags))
				{
					if (IsEngineType(t) ? IsEngineState(field) : IsSerialized(field))
					{
						yield return field;
					}
				}
			}
		}

		private static bool IsEngineState(FieldInfo field)
		{
			return !field.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(field.FieldType);
		}

		private static bool IsSerialized(FieldInfo field)
		{
			return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false)
				&& (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerializable(field.FieldType);
		}

		private static bool IsSerializable(Type type)
		{
			if (type.IsArray)
			{
				type = type.GetElementType();
			}
			else if (IsList(type))
			{
				type = type.GetGenericArguments()[0];
			}
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || IsPlainSerializable(type);
		}

		// A class or struct serialized field by field: the engine's own (Color, AnimationCurve, ...) and [Serializable] ones
		// outside System.
		internal static bool IsPlainSerializable(Type type)
		{
			if (type.IsAbstract || typeof(Delegate).IsAssignableFrom(type) || typeof(Object).IsAssignableFrom(type))
			{
				return false;
			}
			return IsEngineType(type) || (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System"));
		}

		// What Unity's serializer leaves in a script's serialized fields: null strings become "", null arrays and lists become
		// empty, null plain serializable classes get a new instance, whose own fields are filled the same way.
		internal static void InitializeNew(object target)
		{
			foreach (FieldInfo field in StateFields(target.GetType()))
			{
				if (IsEngineType(field.DeclaringType))
				{
					continue;
				}
				Type type = field.FieldType;
				object value = field.GetValue(target);
				if (type == typeof(string))
				{
					value = value ?? "";
				}
				else if (type.IsArray)
				{
					value = value ?? Array.CreateInstance(type.GetElementType(), 0);
				}
				else if (IsList(type))
				{
					value = value ?? Activator.CreateInstance(type);
				}
				else if (!type.IsValueType && IsPlainSerializable(type))
				{
					value = value ?? Activator.CreateInstance(type, true);
					InitializeNew(value);
				}
				field.SetValue(target, value);
			}
		}
	}
}
