// Plain stand-in for the KadoSaku rewards platform's client (KadoSaku.Api.KS), written from the game's calls; not the SDK's
// code. Keeps state in memory and prints what it is asked. Data calls answer at once from the stand-in server (KSServer).
// Timing (game time, through a hidden DontDestroyOnLoad driver's coroutines):
// - the auto-login attempt started by TTCore.Init ends 0.5 s later, without an account (unless already logged in);
// - every view (login, reward, leaderboard, achievement result) raises onViewStateChangedEvent(true) when it opens and
//   closes by itself 1 s later with onViewStateChangedEvent(false); the login view logs in just before it closes
//   (answers success, then raises onLoginEvent, then the view-state false), and so does the reward view for a player
//   who is not logged in.
using System;
using System.Collections;
using System.Collections.Generic;
using KadoSaku.Api.Types;
using UnityEngine;

namespace KadoSaku.Api
{
	/// <summary>What the stand-in server holds; the example or a test registers it.</summary>
	public static class KSServer
	{
		public static readonly List<IAchievementModel> Achievements = new List<IAchievementModel>();
		public static readonly List<IMailModel> Mails = new List<IMailModel>();
		/// <summary>The player's profile credits; a first trigger of an achievement adds its points.</summary>
		public static int Credits;
		/// <summary>Achievement ids already triggered (claimed).</summary>
		public static readonly List<string> Claimed = new List<string>();
		/// <summary>Every submitted score: leaderboard id and score.</summary>
		public static readonly List<KeyValuePair<string, int>> Scores = new List<KeyValuePair<string, int>>();

		public static void AddAchievement(string id, string name, int point)
		{
			Achievements.Add(new AchievementModel { Id = id, Name = name, Point = point });
		}

		public static void AddMail(string title, string customData)
		{
			Mails.Add(new MailModel { Title = title, CustomData = customData });
		}
	}

	public static class KS
	{
		const float AutoLoginSeconds = 0.5f;
		const float ViewSeconds = 1f;

		static bool isLogin;
		static int generation;  // bumped by Reset so pending timers of an earlier run do nothing

		public static bool IsLogin { get { return isLogin; } }

		public static event Action<bool> onViewStateChangedEvent;

		static void Log(string msg) { Debug.Log("[KadoSaku] " + msg); }

		static void Answer<T>(KadoSakuDelegate<T> callback, KSResult result)
		{
			if (callback != null)
				callback((T)(object)result);
		}

		/// <summary>Opens a view, runs beforeClose after ViewSeconds, then closes it.</summary>
		static void OpenView(string name, Action beforeClose)
		{
			Log("Show " + name + " view");
			if (onViewStateChangedEvent != null)
				onViewStateChangedEvent(true);
			Driver.After(ViewSeconds, () => {
				if (beforeClose != null)
					beforeClose();
				Log("Close " + name + " view");
				if (onViewStateChangedEvent != null)
					onViewStateChangedEvent(false);
			});
		}

		internal static void Internal_StartAutoLogin()
		{
			Log("Auto-login started");
			Driver.After(AutoLoginSeconds, Authentication.AutoLoginComplete);
		}

		public static class Authentication
		{
			public static event KadoSakuDelegate<IActionResult> onLoginEvent;
			public static event KadoSakuDelegate<IActionResult> onAutoLoginCompleteEvent;

			internal static void AutoLoginComplete()
			{
				KSResult result = isLogin ? KSResult.Ok() : KSResult.Fail(401, "No saved account");
				Log("Auto-login complete: " + (isLogin ? "logged in" : "no account"));
				if (onAutoLoginCompleteEvent != null)
					onAutoLoginCompleteEvent(result);
			}

			public static void ShowLoginView(KadoSakuDelegate<IActionResult> callback)
			{
				OpenView("login", () => LogIn(callback));
			}

			internal static void LogIn(KadoSakuDelegate<IActionResult> callback)
			{
				isLogin = true;
				Log("Logged in");
				Answer(callback, KSResult.Ok());
				if (onLoginEvent != null)
					onLoginEvent(KSResult.Ok());
			}

			internal static void Reset()
			{
				onLoginEvent = null;
				onAutoLoginCompleteEvent = null;
			}
		}

		public static class Achievement
		{
			public static void GetAchievementList(KadoSakuDelegate<IAchievementListResult> callback)
			{
				Log("GetAchievementList: " + KSServer.Achievements.Count);
				Answer(callback, new KSResult { AchievementList = new List<IAchievementModel>(KSServer.Achievements) });
			}

			/// <summary>
			/// Success the first time for an id (adds its points to the credits); error 204 after; unknown id: 404;
			/// no player logged in: 401.
			/// </summary>
			public static void TriggerAchievement(string id, KadoSakuDelegate<IAchievementTransactionResult> callback)
			{
				IAchievementModel found = KSServer.Achievements.Find(a => a.Id == id);
				KSResult result;
				if (!isLogin) {
					result = KSResult.Fail(401, "Not logged in");
				} else if (found == null) {
					result = KSResult.Fail(404, "Achievement not found");
				} else if (KSServer.Claimed.Contains(id)) {
					result = KSResult.Fail(204, "Achievement already claimed");
				} else {
					KSServer.Claimed.Add(id);
					KSServer.Credits += found.AchievementActionList[0].ReceivedPoint.Point;
					result = KSResult.Ok();
				}
				Log("TriggerAchievement " + id + ": " + (result.IsSuccess ? "success" : result.Error.Code + " " + result.Error.Message));
				Answer(callback, result);
			}

			public static void ShowAchievementResultView()
			{
				OpenView("achievement result", null);
			}
		}

		public static class Mail
		{
			public static void CheckAnnouncements(KadoSakuDelegate<IMailResult> callback)
			{
				Log("CheckAnnouncements: " + KSServer.Mails.Count);
				Answer(callback, new KSResult { Mails = new List<IMailModel>(KSServer.Mails) });
			}
		}

		public static class Leaderboard
		{
			/// <summary>Keeps the score for the logged-in player; with no player logged in: error 401.</summary>
			public static void SubmitScore(string leaderboardId, int score, KadoSakuDelegate<IActionResult> callback)
			{
				if (isLogin) KSServer.Scores.Add(new KeyValuePair<string, int>(leaderboardId, score));
				Log("SubmitScore " + leaderboardId + ": " + score + (isLogin ? "" : " refused, not logged in"));
				Answer(callback, isLogin ? KSResult.Ok() : KSResult.Fail(401, "Not logged in"));
			}

			public static void ShowView(string leaderboardId)
			{
				OpenView("leaderboard " + leaderboardId, null);
			}
		}

		public static class Reward
		{
			/// <summary>The platform view asks a player who is not logged in to log in there first.</summary>
			public static void ShowView()
			{
				OpenView("reward", isLogin ? (Action)null : () => Authentication.LogIn(null));
			}
		}

		public static class User
		{
			/// <summary>Answers the server's credits when logged in, else error 401.</summary>
			public static void UpdatePlayerProfile(KadoSakuDelegate<IPlayerProfileResult> callback)
			{
				KSResult result = isLogin ? new KSResult { Credits = KSServer.Credits } : KSResult.Fail(401, "Not logged in");
				Log("UpdatePlayerProfile: " + (isLogin ? "credits " + KSServer.Credits : "not logged in"));
				Answer(callback, result);
			}
		}

		/// <summary>Logs out, drops all handlers and pending timers, and empties the stand-in server.</summary>
		public static void Reset()
		{
			isLogin = false;
			generation++;
			onViewStateChangedEvent = null;
			Authentication.Reset();
			KSServer.Achievements.Clear();
			KSServer.Mails.Clear();
			KSServer.Claimed.Clear();
			KSServer.Scores.Clear();
			KSServer.Credits = 0;
		}

		// Hidden driver that runs the platform's delayed answers on game time.
		internal sealed class Driver : MonoBehaviour
		{
			static Driver instance;

			public static void After(float seconds, Action action)
			{
				if (instance == null) {
					var go = new GameObject("[KadoSaku]");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<Driver>();
				}
				instance.StartCoroutine(Run(seconds, action, generation));
			}

			static IEnumerator Run(float seconds, Action action, int gen)
			{
				yield return new WaitForSeconds(seconds);
				if (gen == generation)
					action();
			}
		}
	}
}
