/*
 * Checks the analytics day bookkeeping and the score-tier claims. StartWithLastSession starts
 * once, rewrites the saved analytics data, then starts again keeping the save, so the controller
 * reads the planted values when it initialises. The tier test logs in first, since score tiers are
 * claimed only for a logged-in player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Fentaza.Analytics;
using KadoSaku.Api;
using Newtonsoft.Json;
using Xunit;

/// <summary>
/// The analytics day count and counters, and PlatformController's score tiers.
/// </summary>
public class PlatformTests
{
	/// <summary>
	/// Backdates the last session by whole days, with the given streak and four sessions today,
	/// saves it under the key the controller loads, then restarts keeping the save.
	/// </summary>
	static void StartWithLastSession(int daysAgo, int streak)
	{
		GameWorld.Start();
		AnalyticSaveData data = FC_AnalyticController.Instance.analyticSaveData;
		// DateTime.Now.Date is midnight today, so the stored date is a whole number of days back.
		data.AnalyticSaveData_LastSessionDate = DateTime.Now.Date.AddDays(-daysAgo).ToString();
		data.AnalyticSaveData_ConsecutiveDayCount = streak;
		data.AnalyticSaveData_PlaySessionToday = 4;
		ObscuredPrefs.SetString("JSON_Analytic_SaveData", JsonConvert.SerializeObject(data));
		ObscuredPrefs.Save();
		GameWorld.Start(keepSave: true);
	}

	[Fact]
	public void TheDayStreakGrowsTheNextDayAndRestartsAfterAGap()
	{
		// Yesterday with a streak of 2: the streak grows to 3 and one day since install is
		// counted, and the new day resets today's sessions, so the session event reports 1.
		StartWithLastSession(1, 2);
		AnalyticSaveData data = FC_AnalyticController.Instance.analyticSaveData;
		Assert.Equal(3, data.AnalyticSaveData_ConsecutiveDayCount);
		Assert.Equal(1, data.AnalyticSaveData_TotalDaySinceInstalled);
		GameWorld.Click("btnAgree");
		GameWorld.Wait(8f);
		Assert.Equal(1, TTAnalytics.SentEvents.Single(e => e.Key == "userIdentifier").Value["timesSessionsToday"]);

		// Three days back breaks the streak to 0, and the days since install become 3.
		StartWithLastSession(3, 2);
		data = FC_AnalyticController.Instance.analyticSaveData;
		Assert.Equal(0, data.AnalyticSaveData_ConsecutiveDayCount);
		Assert.Equal(3, data.AnalyticSaveData_TotalDaySinceInstalled);

		// On the same day the streak and today's sessions stay as saved, 2 and 4.
		StartWithLastSession(0, 2);
		Assert.Equal(2, FC_AnalyticController.Instance.analyticSaveData.AnalyticSaveData_ConsecutiveDayCount);
		Assert.Equal(4, FC_AnalyticController.Instance.analyticSaveData.AnalyticSaveData_PlaySessionToday);
	}

	[Fact]
	public void NoEventIsSentOrCountedBeforeTheCoreInit()
	{
		GameWorld.Start();
		// Called right after the start, before the core init, these send no event and count no app
		// session.
		FC_AnalyticController.Instance.OnAnalytic_T01();
		FC_AnalyticController.Instance.OnAnalytic_T02("btnStartGame");
		Assert.Empty(TTAnalytics.SentEvents);
		Assert.Equal(0, FC_AnalyticController.Instance.analyticSaveData.AnalyticSaveData_TotalAppSession);
	}

	[Fact]
	public void OnlyTheHighestScoreTierIsTriggered()
	{
		GameWorld.Start();
		PlatformController.ShowLogin(null);
		GameWorld.Wait(1.5f);
		string[] tiers = { "574289897273f0e568f56b8d", "57428adb7273f0e568f56b90", "57428bb57273f0e568f56b93", "57428cbf7273f0e568f56b96" };

		// Traced by the claims: 9 claims nothing, 100 claims tiers[2], 101 tiers[3] and 10
		// tiers[0], one claim per call and none for the lower tiers a score also passes.
		PlatformController.instance.TriggerScorePoin(9);
		Assert.Empty(KSServer.Claimed);
		PlatformController.instance.TriggerScorePoin(100);
		PlatformController.instance.TriggerScorePoin(101);
		PlatformController.instance.TriggerScorePoin(10);
		Assert.Equal(new List<string> { tiers[2], tiers[3], tiers[0] }, KSServer.Claimed);
	}
}
