// Stand-in for Unity's UnityEngine.ScriptableObject (the Unity host is not available here); written from this project's callers.
using System;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A data asset that is not attached to a GameObject. <see cref="CreateInstance{T}"/> makes one as Unity does:
	/// the constructor runs, null serialized fields get their serializer defaults (empty strings, arrays and lists,
	/// new [Serializable] class instances), then its Awake and OnEnable methods (found by name, any access) are called.
	/// </summary>
	public class ScriptableObject : Object
	{
		public ScriptableObject()
		{
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>Null (with a logged error) when <paramref name="type"/> is abstract or not a ScriptableObject.</summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = Construct(type);
			if (instance == null)
			{
				return null;
			}
			Wake(instance);
			return instance;
		}

		// Makes the instance without waking it (asset loading fills its fields first).
		internal static ScriptableObject Construct(Type type)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
			{
				Debug.LogError("Instance of " + (type != null ? type.FullName : "null") + " couldn't be created: it is not a concrete ScriptableObject class.");
				return null;
			}
			ScriptableObject instance = (ScriptableObject)SerializedFields.CreateInstance(type);
			SerializedFields.InitializeFields(instance, type, 0);
			return instance;
		}

		// Sends Awake then OnEnable (Unity's messages for a new or loaded ScriptableObject).
		internal static void Wake(ScriptableObject instance)
		{
			Send(instance, "Awake");
			Send(instance, "OnEnable");
		}

		private static void Send(ScriptableObject instance, string message)
		{
			MethodInfo method = Messages.Find(instance.GetType(), message);
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(instance, null);
			}
			catch (TargetInvocationException e)
			{
				Host.ReportScriptException(e.InnerException ?? e);
			}
		}
	}
}
