// Stand-in for the Unity engine's PlayerPrefs (UnityEngine), written from the game's calls; not Unity's code.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	// Kept in memory; read lazily from playerprefs.json in Application.persistentDataPath, written by Save (and on quit).
	public static class PlayerPrefs
	{
		static Dictionary<string, string> data;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null)
					data = File.Exists(FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
						: new Dictionary<string, string>();
				return data;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Data.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetString(string key, string value) { Data[key] = value ?? ""; }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteAll() { Data.Clear(); }
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented)); }

		// The next access reads the file again.
		internal static void DropCache() { data = null; }
	}
}
