// Stand-in for UnityEngine's Debug (engine not available here): writes to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log("Error: " + message); }
	}
}
