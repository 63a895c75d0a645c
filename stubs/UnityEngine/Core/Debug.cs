// Stand-in for Unity's UnityEngine.Debug (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	// Every message is written as one line to Console.Error and raised through MessageLogged (stand-in addition).
	public static class Debug
	{
		// Stand-in only: (level, message) for every line logged; level is "Log", "Warning", "Error", "Exception" or "Assert".
		public static event Action<string, string> MessageLogged;

		public static void Log(object message)
		{
			Write("Log", ToText(message));
		}

		public static void LogWarning(object message)
		{
			Write("Warning", ToText(message));
		}

		public static void LogError(object message)
		{
			Write("Error", ToText(message));
		}

		public static void LogException(Exception exception)
		{
			Write("Exception", exception == null ? "Null exception" : exception.ToString());
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write("Log", string.Format(format, args));
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Write("Warning", string.Format(format, args));
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write("Error", string.Format(format, args));
		}

		public static void Assert(bool condition)
		{
			if (!condition)
			{
				Write("Assert", "Assertion failed");
			}
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
			{
				Write("Assert", message ?? "Assertion failed");
			}
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition)
			{
				Write("Assert", message == null ? "Assertion failed" : ToText(message));
			}
		}

		private static string ToText(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		private static void Write(string level, string message)
		{
			// One console line per message: line breaks (stack traces) are folded into " | ".
			Console.Error.WriteLine("[" + level + "] " + message.Replace("\r\n", " | ").Replace("\n", " | "));
			Action<string, string> handler = MessageLogged;
			if (handler != null)
			{
				handler(level, message);
			}
		}
	}
}
