// Stand-in for Unity's UnityEngine.Debug (the Unity host is not available here); written from this project's callers.
using System;

namespace UnityEngine
{
	// Every message is written as one line to Console.Error and raised through MessageLogged (stand-in addition).
	public static class Debug
	{
		// Stand-in only: (level, message) for every line logged; level is "Log", "Error", "Exception" or "Assert".
		public static event Action<string, string> MessageLogged;

		public static void Log(object message)
		{
			Write("Log", message);
		}

		public static void LogError(object message)
		{
			Write("Error", message);
		}

		public static void LogException(Exception exception)
		{
			Write("Exception", exception);
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
			{
				Write("Assert", message);
			}
		}

		private static void Write(string level, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			// One console line per message: line breaks (stack traces) are folded into " | ".
			Console.Error.WriteLine("[" + level + "] " + text.Replace("\r\n", " | ").Replace("\n", " | "));
			if (MessageLogged != null)
			{
				MessageLogged(level, text);
			}
		}
	}
}
