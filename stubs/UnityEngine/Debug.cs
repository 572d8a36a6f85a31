// Stand-in for the Unity engine: Debug, printing log/warn/error lines through StandIn.Print.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		// The stand-in plays a release build.
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { StandIn.Print("log: " + message); }

		public static void LogWarning(object message) { StandIn.Print("warn: " + message); }

		public static void LogError(object message) { StandIn.Print("error: " + message); }

		public static void LogException(Exception exception) { StandIn.Print("error: " + exception); }
	}
}
