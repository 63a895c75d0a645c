/*
 * Reflection lookups used across the engine: cached Type objects, members carrying a given
 * attribute, and a scan of every loaded assembly for matching types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Carbon.Core
{
	/// <summary>
	/// Reflection helpers: cached typeof() access, attribute-tagged member lookups and assembly-wide type searches.
	/// </summary>
	public static class ReflectionTypeHelpers
	{
		/// <summary>
		/// Static readonly fields compute typeof(T) and its full name once per T, so repeated
		/// attribute checks reuse them.
		/// </summary>
		public static class GetType<T>
		{
			public static readonly Type kType = typeof(T);
			public static readonly string kFullName = typeof(T).FullName;
		}

		public static Type GetGenericType(this Type genericTypeDefinition, Type[] typeArguments)
		{
			return genericTypeDefinition.MakeGenericType(typeArguments);
		}

		public static IEnumerable<FieldInfo> GetAttributeTaggedFields<TAttribute>(this Type type, BindingFlags flags) where TAttribute : Attribute
		{
			// Returns an array filtered at call time; the property and method lookups below work
			// the same way.
			return Array.FindAll(type.GetFields(flags), field => field.IsDefined(GetType<TAttribute>.kType, true));
		}

		public static IEnumerable<PropertyInfo> GetAttributeTaggedProperties<TAttribute>(this Type type, BindingFlags flags) where TAttribute : Attribute
		{
			return Array.FindAll(type.GetProperties(flags), property => property.IsDefined(GetType<TAttribute>.kType, true));
		}

		public static IEnumerable<MethodInfo> GetAttributeTaggedMethods<TAttribute>(this Type type, BindingFlags flags) where TAttribute : Attribute
		{
			return Array.FindAll(type.GetMethods(flags), method => method.IsDefined(GetType<TAttribute>.kType, true));
		}

		/// <summary>
		/// A lazy iterator: nothing is scanned until enumeration, and each enumeration scans the
		/// assemblies again.
		/// </summary>
		public static IEnumerable<Type> GetTypesInAllLoadedAssemblies(Func<Type, bool> predicate)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					// The types that did load; the others are null
					types = e.Types;
				}

				foreach (Type type in types)
				{
					// Types that failed to load arrive as null and are skipped before the
					// predicate sees them.
					if (type != null && predicate(type))
					{
						yield return type;
					}
				}
			}
		}

		public static bool HasAttribute<TAttribute>(this Type type, bool inherit) where TAttribute : Attribute
		{
			return type.IsDefined(GetType<TAttribute>.kType, inherit);
		}
	}
}
