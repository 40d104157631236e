using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the example starts it, on a fresh simulated world and a save folder of the tests' own.
/// </summary>
public static class GameWorld
{
	public static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-save-" + Environment.ProcessId);

	/// <summary>
	/// Opens the splash scene; with keepSave the previous start's progress is found again; with news the server holds a
	/// news mail with that image file (as the example's --news).
	/// </summary>
	public static void Start(bool keepSave = false, bool debug = false, string news = null)
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
		UnityHost.Reset();
		if (!keepSave && Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
		PlayerDebugMode.Instance.isDebugFrameRate = false;
		PlayerDebugMode.Instance.isDebugAnalytic = false;
		PlayerDebugMode.Instance.isCheatEnabled = false;
		PlayerDebugMode.Instance.isAdsControllerEnabled = false;
		PlatformController.mailResult = null;
		Scenes.Register(debug);
		if (news != null) Scenes.AddNews(news);
		UnityHost.LoadScene(0);
		UnityHost.Step();
	}

	/// <summary>
	/// Start, the disclaimer agreed, the splash and the init queue run: the main menu shows.
	/// </summary>
	public static void ToMainMenu(bool keepSave = false)
	{
		Start(keepSave);
		Click("btnAgree");
		Wait(8f);
	}

	public static string Click(string name)
	{
		string result = Program.Click(name);
		UnityHost.Step();
		return result;
	}

	public static void Wait(float seconds)
	{
		UnityHost.Wait(seconds);
	}

	public static string Screen()
	{
		return Program.Screen();
	}

	public static bool Logged(string part)
	{
		return UnityHost.Logs.Exists(line => line.Contains(part));
	}
}
