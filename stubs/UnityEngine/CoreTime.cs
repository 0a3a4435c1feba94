// Stand-in for UnityEngine's Time (engine not available here).
namespace UnityEngine
{
	public static class Time
	{
		internal static double now;	// game time, advanced by Engine.Step
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}
}
