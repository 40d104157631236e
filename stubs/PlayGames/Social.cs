// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms), written from the game's calls;
// not Unity's code. Calls go to Social.Active; until a platform is activated that is a platform with no service behind it
// (never signed in; Authenticate and ReportProgress answer false).
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static ISocialPlatform active;

		public static ISocialPlatform Active
		{
			get { return active ?? (active = new NoPlatform()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		internal static void Reset()
		{
			active = null;
		}

		class NoPlatform : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }

			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("[Social] Authenticate: no social platform");
				if (callback != null) callback(false);
			}

			public void ReportProgress(string achievementID, double progress, Action<bool> callback)
			{
				Debug.Log("[Social] ReportProgress " + achievementID + ": no social platform");
				if (callback != null) callback(false);
			}

			public void ShowAchievementsUI()
			{
				Debug.Log("[Social] ShowAchievementsUI: no social platform");
			}
		}
	}
}
