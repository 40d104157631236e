// Stand-in for the Unity engine's Application, Screen and SleepTimeout (UnityEngine), written from the game's calls; not Unity's code.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// The folder named by GAME_SAVE_DIR, else save/ under the working folder; created on demand.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
				dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
			UnityHost.OpenedUrls.Add(url);
		}

		// Only recorded: the host decides when the app ends (UnityHost.Quit).
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			UnityHost.QuitRequested = true;
		}
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
