// Stand-in only (no Unity counterpart): the frame driver and host hooks that replace the Unity player loop, input devices and
// Inspector; written for this project's tests and example.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		// Raised at the end of Reset(), after every GameObject has been destroyed and Time/Input reset.
		public static event Action Resetting;

		// When true, an exception thrown by a message (Awake, Update, ...) or a coroutine is rethrown to the caller after being logged.
		// Default false: logged through Debug.LogException and the engine carries on, as Unity does.
		public static bool RethrowScriptExceptions { get; set; }

		// One frame: Time advances (deltaTime = the given delta * timeScale, frameCount + 1), keys pressed since the last frame go
		// down, Start for components that have not started, Update, coroutines resumed once, LateUpdate, pending async loads
		// completed, deferred Destroy()s carried out, then this frame's key state cleared.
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
			Time.ResetClock();
			Input.ResetState();
			Action handler = Resetting;
			if (handler != null)
			{
				handler();
			}
		}

		// Sets a field by name on the target's class or its bases, whatever its access (what the Inspector / prefab loading does).
		// Numbers and strings are converted to the field's type (enums from names or numbers); an IEnumerable fills a List<T> or T[].
		public static void SetField(object target, string fieldName, object value)
		{
			FieldInfo field = FindField(target, fieldName);
			field.SetValue(target, ConvertValue(value, field.FieldType, fieldName));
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

		// A key tap: GetKeyDown and GetKey are true during the next frame only (GetKeyUp the frame after).
		public static void PressKey(KeyCode key)
		{
			Input.QueuePress(key);
		}

		// Holds or releases a key from the next frame on (GetKeyDown / GetKeyUp on the frame it changes).
		public static void SetKeyHeld(KeyCode key, bool held)
		{
			Input.QueueHeld(key, held);
		}

		// Every GameObject that has not been destroyed, in creation order.
		public static IReadOnlyList<GameObject> LiveGameObjects
		{
			get { return new List<GameObject>(Engine.LiveGameObjects); }
		}

		internal static void ReportScriptException(Exception exception)
		{
			Debug.LogException(exception);
			if (RethrowScriptExceptions)
			{
				ExceptionDispatchInfo.Capture(exception).Throw();
			}
		}

		private static FieldInfo FindField(object target, string fieldName)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(fieldName, flags);
				if (field != null)
				{
					return field;
				}
			}
			throw new MissingFieldException(target.GetType().FullName, fieldName);
		}

		private static object ConvertValue(object value, Type fieldType, string fieldName)
		{
			if (value == null)
			{
				if (fieldType.IsValueType && Nullable.GetUnderlyingType(fieldType) == null)
				{
					throw new ArgumentException("Field " + fieldName + " of type " + fieldType.FullName + " cannot be set to null.");
				}
				return null;
			}
			if (fieldType.IsInstanceOfType(value))
			{
				return value;
			}
			if (fieldType.IsEnum)
			{
				string text = value as string;
				return text != null ? Enum.Parse(fieldType, text) : Enum.ToObject(fieldType, value);
			}
			if (fieldType.IsArray && value is IEnumerable && !(value is string))
			{
				Type element = fieldType.GetElementType();
				List<object> items = new List<object>();
				foreach (object item in (IEnumerable)value)
				{
					items.Add(ConvertValue(item, element, fieldName));
				}
				Array array = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++)
				{
					array.SetValue(items[i], i);
				}
				return array;
			}
			if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) && value is IEnumerable && !(value is string))
			{
				Type element = fieldType.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(fieldType);
				foreach (object item in (IEnumerable)value)
				{
					list.Add(ConvertValue(item, element, fieldName));
				}
				return list;
			}
			if (value is IConvertible && (fieldType.IsPrimitive || fieldType == typeof(string) || fieldType == typeof(decimal)))
			{
				return Convert.ChangeType(value, fieldType, CultureInfo.InvariantCulture);
			}
			throw new ArgumentException("Cannot set field " + fieldName + " of type " + fieldType.FullName + " from a " + value.GetType().FullName + ".");
		}
	}
}
