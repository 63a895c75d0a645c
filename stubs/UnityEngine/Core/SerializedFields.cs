// Stand-in for Unity's serializer rules (which fields are serialized, how null ones are filled); written from this project's callers.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// Serialized field of a script (a class outside the UnityEngine assembly): instance, not readonly, not [NonSerialized],
	// public or [SerializeField], of a serializable type (primitive, enum, string, UnityEngine.Object, Unity value types and
	// classes, [Serializable] plain classes/structs outside System, and one-dimensional arrays / List<T> of those).
	// Engine classes (declared in this assembly) are treated as native: all their instance fields are their state, except
	// [NonSerialized] ones and delegates (runtime listeners), which Object.Instantiate does not copy.
	internal static class SerializedFields
	{
		internal const int MaxDepth = 10;

		private const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;
		private static readonly Dictionary<Type, bool> s_DeepValueTypes = new Dictionary<Type, bool>();

		internal static bool IsEngineType(Type type)
		{
			return type.Assembly == s_EngineAssembly;
		}

		// Classes whose own fields are engine bookkeeping, never copied or initialised.
		internal static bool IsCoreBase(Type type)
		{
			return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)
				|| type == typeof(Transform) || type == typeof(RectTransform) || type == typeof(object) || type == typeof(ValueType);
		}

		internal static FieldInfo[] DeclaredFields(Type type)
		{
			return type.GetFields(DeclaredInstance);
		}

		internal static bool IsSerializedField(FieldInfo field)
		{
			return !field.IsStatic && !field.IsInitOnly && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute), false)
				&& (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
				&& IsSerializableType(field.FieldType);
		}

		internal static bool IsEngineStateField(FieldInfo field)
		{
			return !field.IsStatic && !field.IsLiteral && !field.IsDefined(typeof(NonSerializedAttribute), false) && !IsDelegateOrDelegateCollection(field.FieldType);
		}

		private static bool IsDelegateOrDelegateCollection(Type type)
		{
			if (typeof(Delegate).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsArray)
			{
				return IsDelegateOrDelegateCollection(type.GetElementType());
			}
			if (type.IsGenericType)
			{
				foreach (Type argument in type.GetGenericArguments())
				{
					if (typeof(Delegate).IsAssignableFrom(argument))
					{
						return true;
					}
				}
			}
			return false;
		}

		internal static bool IsList(Type type)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
		}

		internal static bool IsSerializableType(Type type)
		{
			if (type.IsPrimitive)
			{
				return type != typeof(IntPtr) && type != typeof(UIntPtr);
			}
			if (type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsArray)
			{
				return type.GetArrayRank() == 1 && IsSerializableElement(type.GetElementType());
			}
			if (IsList(type))
			{
				return IsSerializableElement(type.GetGenericArguments()[0]);
			}
			return IsSerializableCustomType(type);
		}

		private static bool IsSerializableElement(Type element)
		{
			return !element.IsArray && !IsList(element) && IsSerializableType(element);
		}

		// A plain class or struct that is serialized field by field.
		internal static bool IsSerializableCustomType(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsInterface || type.IsPointer || type.IsArray
				|| type.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(type) || typeof(Object).IsAssignableFrom(type))
			{
				return false;
			}
			if (!type.IsValueType && type.IsAbstract)
			{
				return false;
			}
			if (IsEngineType(type))
			{
				return true;
			}
			if (type.Assembly == typeof(object).Assembly || (type.Namespace != null && (type.Namespace == "System" || type.Namespace.StartsWith("System.", StringComparison.Ordinal))))
			{
				return false;
			}
			return type.IsDefined(typeof(SerializableAttribute), false);
		}

		// True for structs holding references somewhere (copying them must go field by field).
		internal static bool NeedsDeepCopy(Type valueType)
		{
			bool deep;
			if (s_DeepValueTypes.TryGetValue(valueType, out deep))
			{
				return deep;
			}
			s_DeepValueTypes[valueType] = false;
			foreach (FieldInfo field in valueType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type ft = field.FieldType;
				if (ft.IsPrimitive || ft.IsEnum || ft.IsPointer)
				{
					continue;
				}
				if (!ft.IsValueType || NeedsDeepCopy(ft))
				{
					deep = true;
					break;
				}
			}
			s_DeepValueTypes[valueType] = deep;
			return deep;
		}

		internal static object CreateInstance(Type type)
		{
			if (type.IsValueType)
			{
				return Activator.CreateInstance(type);
			}
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor == null)
			{
				return RuntimeHelpers.GetUninitializedObject(type);
			}
			try
			{
				return ctor.Invoke(null);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
				throw;
			}
		}

		// What Unity's serializer leaves in a new script's serialized fields: null strings become "", null arrays and lists
		// become empty, null serializable plain classes get a new instance; nested serializable instances are filled the same way.
		internal static void InitializeNew(Component component)
		{
			if (component is Transform)
			{
				return;
			}
			InitializeFields(component, component.GetType(), 0);
		}

		internal static void InitializeFields(object target, Type type, int depth)
		{
			for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
			{
				if (IsEngineType(t))
				{
					continue;
				}
				foreach (FieldInfo field in DeclaredFields(t))
				{
					if (!IsSerializedField(field))
					{
						continue;
					}
					object value = field.GetValue(target);
					object filled = InitializeValue(value, field.FieldType, depth);
					if (!ReferenceEquals(value, filled))
					{
						field.SetValue(target, filled);
					}
				}
			}
		}

		private static object InitializeValue(object value, Type fieldType, int depth)
		{
			if (fieldType == typeof(string))
			{
				return value ?? "";
			}
			if (fieldType.IsArray)
			{
				return value ?? Array.CreateInstance(fieldType.GetElementType(), 0);
			}
			if (IsList(fieldType))
			{
				return value ?? Activator.CreateInstance(fieldType);
			}
			if (!IsSerializableCustomType(fieldType))
			{
				return value;
			}
			if (fieldType.IsValueType)
			{
				if (IsEngineType(fieldType) || depth >= MaxDepth || !NeedsDeepCopy(fieldType))
				{
					return value;
				}
				InitializeFields(value, fieldType, depth + 1);
				return value;
			}
			if (value == null)
			{
				if (depth >= MaxDepth)
				{
					return null;
				}
				if (IsEngineType(fieldType) && fieldType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				{
					return null;
				}
				value = CreateInstance(fieldType);
			}
			if (!IsEngineType(value.GetType()) && depth < MaxDepth)
			{
				InitializeFields(value, value.GetType(), depth + 1);
			}
			return value;
		}
	}
}
