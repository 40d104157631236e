// Plain stand-in for the maker's platform SDK analytics (Fentaza.Analytics.TTAnalytics), written from the game's calls; not the SDK's code.
// Keeps every sent event in memory (SentEvents) and prints it with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fentaza.Analytics
{
	public static class TTAnalytics
	{
		/// <summary>Every event sent, in order: name and a copy of its parameters.</summary>
		public static readonly List<KeyValuePair<string, Dictionary<string, object>>> SentEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

		public static void SendCustomEvent(string eventName, Dictionary<string, object> parameters)
		{
			var copy = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
			SentEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, copy));
			Debug.Log("[TTAnalytics] " + eventName + " {" + string.Join(", ", copy.Select(p => p.Key + "=" + p.Value)) + "}");
		}

		public static void Reset()
		{
			SentEvents.Clear();
		}
	}
}
