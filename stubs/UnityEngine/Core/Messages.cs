// Stand-in for the Unity player's message dispatch (Awake, Update, ... called by name); written from this project's callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Finds a parameterless instance method by name on the runtime class or its bases (any access) and calls it;
	// MethodInfo.Invoke dispatches virtual methods to the override. Exceptions go to Host.ReportScriptException.
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new Dictionary<(Type, string), MethodInfo>();

		private static MethodInfo Find(Type type, string name)
		{
			MethodInfo method;
			if (s_Cache.TryGetValue((type, name), out method))
			{
				return method;
			}
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; method == null && t != typeof(Object); t = t.BaseType)
			{
				method = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
			}
			s_Cache[(type, name)] = method;
			return method;
		}

		internal static void Send(Component component, string name)
		{
			MethodInfo method = Find(component.GetType(), name);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(component, null);
			}
			catch (TargetInvocationException e)
			{
				Host.ReportScriptException(e.InnerException);
			}
		}
	}
}
