// Stand-in for UnityEngine's Screen and ScreenOrientation (engine not available here): holds values.
namespace UnityEngine
{
	public enum ScreenOrientation { Portrait = 1 }

	public static class Screen
	{
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}
}
