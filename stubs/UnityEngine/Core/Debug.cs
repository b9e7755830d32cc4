// Stand-in for the engine's Debug: writes log lines to the console; drawing calls do nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Debug.Write(LogType.Log, Debug.Text(message), null);
		}

		public static void Log(object message, Object context)
		{
			// The context is ignored here; Unity attaches it to the log entry so the editor can
			// highlight that object.
			Debug.Write(LogType.Log, Debug.Text(message), null);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Debug.Write(LogType.Log, string.Format(format, args), null);
		}

		public static void LogFormat(Object context, string format, params object[] args)
		{
			Debug.Write(LogType.Log, string.Format(format, args), null);
		}

		public static void LogWarning(object message)
		{
			Debug.Write(LogType.Warning, Debug.Text(message), null);
		}

		public static void LogWarning(object message, Object context)
		{
			Debug.Write(LogType.Warning, Debug.Text(message), null);
		}

		public static void LogError(object message)
		{
			Debug.Write(LogType.Error, Debug.Text(message), null);
		}

		public static void LogError(object message, Object context)
		{
			Debug.Write(LogType.Error, Debug.Text(message), null);
		}

		public static void LogException(Exception exception)
		{
			Debug.Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace);
		}

		public static void LogException(Exception exception, Object context)
		{
			Debug.LogException(exception);
		}

		public static void Assert(bool condition)
		{
			if (!condition)
			{
				Debug.Write(LogType.Assert, "Assertion failed", null);
			}
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition)
			{
				Debug.Write(LogType.Assert, Debug.Text(message), null);
			}
		}

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		private static void Write(LogType type, string message, string stackTrace)
		{
			if (type == LogType.Log)
			{
				Console.Out.WriteLine(message);
			}
			else
			{
				Console.Error.WriteLine(type + ": " + message);
				if (stackTrace != null)
				{
					Console.Error.WriteLine(stackTrace);
				}
			}
		}
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}
}
