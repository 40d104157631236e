// Stand-in for the Unity engine's Debug (UnityEngine), written from the game's calls; not Unity's code.
using System;
using System.Globalization;

namespace UnityEngine
{
	// Each message is printed as one line with the game time and kept in UnityHost.Logs;
	// an exception goes to standard error with its stack.
	public static class Debug
	{
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogException(Exception exception)
		{
			string message = exception.GetType().Name + ": " + exception.Message;
			UnityHost.Logs.Add(message);
			Console.Error.WriteLine(Stamp(message) + "\n" + exception.StackTrace);
		}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(string message)
		{
			UnityHost.Logs.Add(message);
			Console.WriteLine(Stamp(message));
		}

		static string Stamp(string message) { return string.Format(CultureInfo.InvariantCulture, "[{0,7:F2}] {1}", Time.realtimeSinceStartup, message); }
	}
}
