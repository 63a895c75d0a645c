// Stand-in only (no Unity counterpart): the frame driver and host hooks that replace the Unity player loop, input devices and
// Inspector; written for this project's tests and example.
using System;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// Raised at the end of Reset(), after every GameObject has been destroyed and Time/Input reset.
		public static event Action Resetting;

		// One frame: Time advances (deltaTime = the given delta * timeScale), keys pressed since the last frame go down, Start for
		// components that have not started, Update, coroutines resumed once, LateUpdate, pending async loads completed, deferred
		// Destroy()s carried out, then this frame's key state cleared.
		public static void RunFrame(float deltaTime = 1f / 60f)
		{
			Engine.RunFrame(deltaTime);
		}

		public static void RunFrames(int count, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < count; i++)
			{
				Engine.RunFrame(deltaTime);
			}
		}

		// Destroys every live GameObject now (pending Destroy()s first; OnDisable/OnDestroy are sent), resets Time and Input, then
		// raises Resetting.
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			if (Resetting != null)
			{
				Resetting();
			}
		}

		// Sets a field by name on the target's class or its bases, whatever its access (what the Inspector / prefab loading does);
		// an enum field also takes the name of a value.
		public static void SetField(object target, string fieldName, object value)
		{
			FieldInfo field = FindField(target, fieldName);
			if (field.FieldType.IsEnum && value is string)
			{
				value = Enum.Parse(field.FieldType, (string)value);
			}
			field.SetValue(target, value);
		}

		// Reads a field by name on the target's class or its bases, whatever its access.
		public static object GetField(object target, string fieldName)
		{
			return FindField(target, fieldName).GetValue(target);
		}

		public static T GetField<T>(object target, string fieldName)
		{
			return (T)GetField(target, fieldName);
		}

		public static void SetMousePosition(Vector3 position)
		{
			Input.mousePosition = position;
		}

		// A key tap: GetKeyDown is true during the next frame only.
		public static void PressKey(KeyCode key)
		{
			Input.QueuePress(key);
		}

		// An exception thrown by a message (Awake, Update, ...) or a coroutine is logged and the engine carries on, as Unity does.
		internal static void ReportScriptException(Exception exception)
		{
			Debug.LogException(exception);
		}

		private static FieldInfo FindField(object target, string fieldName)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo field = null;
			for (Type t = target.GetType(); field == null; t = t.BaseType)
			{
				field = t.GetField(fieldName, flags);
			}
			return field;
		}
	}
}
