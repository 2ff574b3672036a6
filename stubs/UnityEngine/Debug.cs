// Stand-in for the Unity engine: Debug, printing through the host's log.
namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild = false;
		public static void Log(object message) { Host.Loop.Log(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Host.Loop.Log("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Host.Loop.Log("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(System.Exception exception) { Host.Loop.Report(exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}
}
