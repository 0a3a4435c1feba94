// Stand-in for UnityEngine's Application (engine not available here).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string lastOpenURL;	// stand-in only: the last URL given to OpenURL, for tests

		public static void LoadLevel(string name) { Engine.LoadScene(name); }

		public static void OpenURL(string url)
		{
			lastOpenURL = url;
			Console.WriteLine("OpenURL " + url);
		}

		// GAME_SAVE_DIR, else a folder under the user's local application data.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameStandIn");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string dir = Path.Combine(persistentDataPath, "Cache");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
	}
}
