// Stand-in for Unity's Debug: log lines go to the console and to EngineHost.Log; a failed Assert logs an error.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { EngineHost.WriteLog(Text(message)); }

		public static void LogWarning(object message) { EngineHost.WriteLog("Warning: " + Text(message)); }

		public static void LogError(object message) { EngineHost.WriteLog("Error: " + Text(message)); }

		public static void LogException(Exception exception) { EngineHost.WriteLog("Exception: " + exception); }

		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }

		public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + Text(message)); }

		private static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
