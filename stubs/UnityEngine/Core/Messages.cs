// Stand-in for the Unity player's message dispatch (Awake, Update, ... called by name); written from this project's callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Finds a parameterless instance method by name on the runtime class or its bases (any access) and calls it once;
	// MethodInfo.Invoke dispatches virtual methods to the override. Exceptions go to Host.ReportScriptException.
	internal static class Messages
	{
		internal const string Awake = "Awake";
		internal const string OnEnable = "OnEnable";
		internal const string Start = "Start";
		internal const string Update = "Update";
		internal const string LateUpdate = "LateUpdate";
		internal const string OnDisable = "OnDisable";
		internal const string OnDestroy = "OnDestroy";
		internal const string OnTransformParentChanged = "OnTransformParentChanged";
		internal const string OnRectTransformDimensionsChange = "OnRectTransformDimensionsChange";

		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> perType;
			if (!s_Cache.TryGetValue(type, out perType))
			{
				perType = new Dictionary<string, MethodInfo>();
				s_Cache[type] = perType;
			}
			MethodInfo method;
			if (perType.TryGetValue(name, out method))
			{
				return method;
			}
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				MethodInfo candidate = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
				if (candidate != null && !candidate.IsGenericMethodDefinition)
				{
					method = candidate;
					break;
				}
			}
			perType[name] = method;
			return method;
		}

		internal static bool Has(Component component, string name)
		{
			return Find(component.GetType(), name) != null;
		}

		// Returns what the method returned (Start may return an IEnumerator), or null.
		internal static object Send(Component component, string name)
		{
			MethodInfo method = Find(component.GetType(), name);
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(component, null);
			}
			catch (TargetInvocationException e)
			{
				Host.ReportScriptException(e.InnerException ?? e);
				return null;
			}
		}
	}
}
