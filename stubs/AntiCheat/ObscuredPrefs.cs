// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes), written from the game's calls; not the toolkit's code.
// Keys and values go to UnityEngine.PlayerPrefs as given (not encrypted).
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
		public static string GetString(string key) { return PlayerPrefs.GetString(key, ""); }
		public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
		public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
		public static void Save() { PlayerPrefs.Save(); }
	}
}
