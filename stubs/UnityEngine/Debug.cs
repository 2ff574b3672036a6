// Stand-in for the Unity engine: Debug, printing through the host's log.
namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild = false;
		public static void Log(object message) { Host.Loop.Log(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Host.Loop.Log("Warning: " + message); }
		public static void LogError(object message) { Host.Loop.Log("Error: " + message); }
	}
}
