using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Carbon.Core
{
	/// <summary>
	/// Reflection helpers: cached typeof() access, attribute-tagged member lookups and assembly-wide type searches.
	/// The member lookups are cached per (type, attribute, binding flags), since the data binding asks for them repeatedly.
	/// </summary>
	public static class ReflectionTypeHelpers
	{
		/// <summary>
		/// Per-type cached type information, so callers do not repeat typeof()/FullName lookups.
		/// </summary>
		public static class GetType<T>
		{
			public static readonly Type kType = typeof(T);
			public static readonly string kFullName = typeof(T).FullName ?? typeof(T).Name;
		}

		private static readonly ConcurrentDictionary<MemberLookupKey, ReadOnlyCollection<FieldInfo>> sTaggedFields = new ConcurrentDictionary<MemberLookupKey, ReadOnlyCollection<FieldInfo>>();
		private static readonly ConcurrentDictionary<MemberLookupKey, ReadOnlyCollection<PropertyInfo>> sTaggedProperties = new ConcurrentDictionary<MemberLookupKey, ReadOnlyCollection<PropertyInfo>>();
		private static readonly ConcurrentDictionary<MemberLookupKey, ReadOnlyCollection<MethodInfo>> sTaggedMethods = new ConcurrentDictionary<MemberLookupKey, ReadOnlyCollection<MethodInfo>>();

		public static Type GetGenericType(this Type genericTypeDefinition, Type[] typeArguments)
		{
			if (genericTypeDefinition == null)
			{
				throw new ArgumentNullException("genericTypeDefinition");
			}
			if (typeArguments == null)
			{
				throw new ArgumentNullException("typeArguments");
			}
			return genericTypeDefinition.MakeGenericType(typeArguments);
		}

		public static IEnumerable<FieldInfo> GetAttributeTaggedFields<TAttribute>(this Type type, BindingFlags flags) where TAttribute : Attribute
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			return sTaggedFields.GetOrAdd(new MemberLookupKey(type, GetType<TAttribute>.kType, flags), CollectTaggedFields);
		}

		public static IEnumerable<PropertyInfo> GetAttributeTaggedProperties<TAttribute>(this Type type, BindingFlags flags) where TAttribute : Attribute
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			return sTaggedProperties.GetOrAdd(new MemberLookupKey(type, GetType<TAttribute>.kType, flags), CollectTaggedProperties);
		}

		public static IEnumerable<MethodInfo> GetAttributeTaggedMethods<TAttribute>(this Type type, BindingFlags flags) where TAttribute : Attribute
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			return sTaggedMethods.GetOrAdd(new MemberLookupKey(type, GetType<TAttribute>.kType, flags), CollectTaggedMethods);
		}

		public static IEnumerable<Type> GetTypesInAllLoadedAssemblies(Func<Type, bool> predicate)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type type in GetLoadableTypes(assembly))
				{
					if (predicate == null || predicate(type))
					{
						yield return type;
					}
				}
			}
		}

		public static bool HasAttribute<TAttribute>(this Type type, bool inherit) where TAttribute : Attribute
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			return type.IsDefined(GetType<TAttribute>.kType, inherit);
		}

		private static Type[] GetLoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				// Keep the types that did load; the failed ones come back as null entries
				List<Type> loaded = new List<Type>(e.Types.Length);
				foreach (Type type in e.Types)
				{
					if (type != null)
					{
						loaded.Add(type);
					}
				}
				return loaded.ToArray();
			}
		}

		private static ReadOnlyCollection<FieldInfo> CollectTaggedFields(MemberLookupKey key)
		{
			List<FieldInfo> result = new List<FieldInfo>();
			foreach (FieldInfo field in key.Type.GetFields(key.Flags))
			{
				if (field.IsDefined(key.AttributeType, true))
				{
					result.Add(field);
				}
			}
			return result.AsReadOnly();
		}

		private static ReadOnlyCollection<PropertyInfo> CollectTaggedProperties(MemberLookupKey key)
		{
			List<PropertyInfo> result = new List<PropertyInfo>();
			foreach (PropertyInfo property in key.Type.GetProperties(key.Flags))
			{
				if (property.IsDefined(key.AttributeType, true))
				{
					result.Add(property);
				}
			}
			return result.AsReadOnly();
		}

		private static ReadOnlyCollection<MethodInfo> CollectTaggedMethods(MemberLookupKey key)
		{
			List<MethodInfo> result = new List<MethodInfo>();
			foreach (MethodInfo method in key.Type.GetMethods(key.Flags))
			{
				if (method.IsDefined(key.AttributeType, true))
				{
					result.Add(method);
				}
			}
			return result.AsReadOnly();
		}

		private struct MemberLookupKey : IEquatable<MemberLookupKey>
		{
			public readonly Type Type;
			public readonly Type AttributeType;
			public readonly BindingFlags Flags;

			public MemberLookupKey(Type type, Type attributeType, BindingFlags flags)
			{
				Type = type;
				AttributeType = attributeType;
				Flags = flags;
			}

			public bool Equals(MemberLookupKey other)
			{
				return Type == other.Type && AttributeType == other.AttributeType && Flags == other.Flags;
			}

			public override bool Equals(object obj)
			{
				return obj is MemberLookupKey && Equals((MemberLookupKey)obj);
			}

			public override int GetHashCode()
			{
				return HashCode.Combine(Type, AttributeType, Flags);
			}
		}
	}
}
