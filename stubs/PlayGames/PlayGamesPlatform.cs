// Plain stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform), written from the game's calls; not the plugin's
// code. Activate makes it Social.Active; Authenticate signs in and answers true; SignOut signs out; ReportProgress keeps the
// progress and answers true while signed in (false, not kept, when signed out); ShowAchievementsUI prints.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		/// <summary>Achievement id to the last progress reported while signed in.</summary>
		public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

		readonly LocalUser user = new LocalUser();

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		public static PlayGamesPlatform Activate()
		{
			Debug.Log("[PlayGames] Activate");
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void SignOut()
		{
			Debug.Log("[PlayGames] SignOut");
			user.signedIn = false;
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.signedIn;
			if (ok) ReportedProgress[achievementID] = progress;
			Debug.Log("[PlayGames] ReportProgress " + achievementID + " " + progress + ": " + (ok ? "kept" : "not signed in"));
			if (callback != null) callback(ok);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("[PlayGames] ShowAchievementsUI");
		}

		/// <summary>Drops the instance and the reported progress, and sets Social.Active back to no platform.</summary>
		public static void Reset()
		{
			instance = null;
			ReportedProgress.Clear();
			Social.Reset();
		}

		class LocalUser : ILocalUser
		{
			internal bool signedIn;

			public bool authenticated { get { return signedIn; } }

			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("[PlayGames] Authenticate: signed in");
				signedIn = true;
				if (callback != null) callback(true);
			}
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	// Named by the game only in a using line; no members are used.
}
