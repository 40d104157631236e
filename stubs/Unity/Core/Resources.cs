// Stand-in for the Unity engine's Resources and TextAsset (UnityEngine), written from the game's calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	// Returns what the host registered at a path (UnityHost.RegisterResource), else null.
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text ?? ""; }
		public string text { get { return content; } }
		public override string ToString() { return content; }
	}
}
