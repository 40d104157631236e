/*
 * Drives the game as a player would through the GameWorld and UnityHost harness: tests click named
 * buttons, press keys, advance time with Wait or Step, then read the screen text, the logged
 * analytics events, the fake server's claims and the opened URLs. The helpers Press, Run and Home
 * chain a run from the menu to the result and back, so most tests begin with ToMainMenu and repeat
 * that cycle to reach the state they check. Components no scene creates are built by hand,
 * inactive, with Scenes.Obj or Scenes.Ui, and activated only once their fields are filled in,
 * because Unity runs their start-up code on activation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fentaza.Analytics;
using GooglePlayGames;
using KadoSaku.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// Free coins, settings, KadoSaku, Play Games, ads, analytics, the back key,
/// the cross-promotion banners and the news window driven as a player would; the components that nothing in the scenes
/// starts, called as their public methods say.
/// </summary>
public class MenuAndPlatformTests
{
	/// <summary>
	/// The achievement id expected as the only claim after the menu's platform login; it is
	/// compared against KSServer.Claimed as it stands.
	/// </summary>
	const string FirstLogin = "57428d1b7273f0e568f56b99";

	/// <summary>
	/// Stepping after each edge gives frame-based key checks one frame with the key going down and
	/// a later one with it coming up, so a single press is seen exactly once.
	/// </summary>
	static void Press(KeyCode key) { UnityHost.KeyDown(key); UnityHost.Step(); UnityHost.KeyUp(key); UnityHost.Step(); }

	/// <summary>A run from the menu, ended with Space after a second (plus an extra score, if any); the result shows.</summary>
	static void Run(int extraScore = 0)
	{
		GameWorld.Click("btnStart");
		GameWorld.Wait(1f);
		// The extra score is raised through the game event while the run is still live, before
		// Space ends it, so it counts toward the result.
		if (extraScore > 0) FC_Event.OnExtraScore(extraScore);
		Press(KeyCode.Space);
		// Three seconds lets the result screen finish appearing before callers read the screen.
		GameWorld.Wait(3f);
	}

	/// <summary>From the result back to the menu, declining the rental offer if it shows.</summary>
	static void Home()
	{
		GameWorld.Click("btnHome");
		GameWorld.Wait(4f);
		// The decline click comes after a four-second wait so the rental offer, when there is one,
		// has had time to appear.
		GameWorld.Click("btnNoRent");
		GameWorld.Wait(1f);
	}

	/// <summary>
	/// Returns the payload of each logged analytics event with that name, in sending order; the
	/// list is empty when none was sent.
	/// </summary>
	static List<Dictionary<string, object>> Sent(string name)
	{
		return TTAnalytics.SentEvents.Where(e => e.Key == name).Select(e => e.Value).ToList();
	}

	[Fact]
	public void FreeCoinsCountDownRemindOnPauseAndAreClaimedWhenReady()
	{
		GameWorld.ToMainMenu();
		PlayerProgress progress = PlayerProgress.Instance;
		// A 300-second countdown with the last login stamped now leaves the free coins not ready
		// at the first result.
		progress.progressData.LeftTime = 300;
		progress.progressData.LastTimeLogin = DateTime.Now.ToString();
		Run();
		Assert.Contains("left for free cash", GameWorld.Screen());
		Assert.DoesNotContain("btnFreeMoney", GameWorld.Screen());
		// Pausing schedules the reminder through the Android bridge; in the logged call the second
		// comma-separated field is the delay in milliseconds, at most the 300 s left, so 1 to
		// 300000.
		UnityHost.Pause(true);
		string reminder = Assert.Single(AndroidJavaClass.Calls, c => c.Contains(".SetNotification(1, "));
		Assert.EndsWith(", Free Coins Available Now)", reminder);
		Assert.InRange(long.Parse(reminder.Split(", ")[1]), 1, 300000);
		UnityHost.Pause(false);

		Home();
		// Backdating the last login by 301 s, one more than the 300 s countdown, makes the free
		// coins ready by the next result.
		progress.progressData.LastTimeLogin = DateTime.Now.AddSeconds(-301).ToString();
		Run();
		int coins = progress.GetCurrentMoney;
		GameWorld.Click("btnFreeMoney");
		int earned = progress.GetCurrentMoney - coins;
		// The reward is 20 to 29 coins, and the message must name the same figure.
		Assert.InRange(earned, 20, 29);
		Assert.Contains("txtAds: you got " + earned + " coins", GameWorld.Screen());
		// Single also proves that the claim sent exactly one coins transaction.
		Assert.Equal("freeCoin", Sent("coinsTransaction").Single()["transferAt"]);
		Assert.False(progress.isFreeMoneyReady);
	}

	// With the countdown running and a rewarded video cached (at the return to the menu), the result offers a video.
	[Fact]
	public void AVideoOnTheResultScreenGivesCoins()
	{
		GameWorld.ToMainMenu();
		PlayerProgress progress = PlayerProgress.Instance;
		progress.progressData.LeftTime = 300;
		Run();
		Home();
		Run();
		Assert.Contains("txtAds: get free coins", GameWorld.Screen());
		int coins = progress.GetCurrentMoney;
		GameWorld.Click("btnWatchVideo");
		int earned = progress.GetCurrentMoney - coins;
		Assert.InRange(earned, 20, 29);
		Assert.Contains("txtAds: you got " + earned + " coins", GameWorld.Screen());
		// One watch sends two events: a coins transaction tagged videoAds and a video event tagged
		// freeCoins.
		Assert.Equal("videoAds", Sent("coinsTransaction").Single()["transferAt"]);
		Assert.Equal("freeCoins", Sent("videoAds").Single()["shownAt"]);
	}

	[Fact]
	public void SettingsShowTheVersionRestorePurchasesMailSupportAndSaveTheToggles()
	{
		GameWorld.ToMainMenu();
		GameWorld.Click("btnSettings");
		GameWorld.Wait(0.5f);
		Assert.Contains("txtVersion: " + GameParam.GameVersion, GameWorld.Screen());

		// Marks the product as bought in the test store so the restore has something to restore;
		// after the restart it shows as the unlocked Car_004.
		Fentaza.IAP.TTIAP.Test_MarkBought("car.004");
		GameWorld.Click("btnRestorePurchase");
		Assert.Contains("txtNotif: Restore Purchase success!", GameWorld.Screen());
		GameWorld.Click("btnSupport");
		string mail = Assert.Single(UnityHost.OpenedUrls);
		Assert.StartsWith("mailto:support@studio.example?subject=", mail);
		// The mail body is URL-escaped: %20 is a space and %3a a colon, so this matches "Game
		// Version: " followed by the version.
		Assert.Contains("Game%20Version%3a%20" + GameParam.GameVersion, mail);
		GameWorld.Click("btnSound");
		// Turning sound off mutes the engine sound at once, before anything is saved.
		Assert.Equal(0f, UnityEngine.Object.FindObjectOfType<FC_EngineSound>().mEngineSound.volume);
		GameWorld.Click("btnShadow");
		GameWorld.Click("btnCloseSettings");
		GameWorld.Wait(0.5f);
		Assert.DoesNotContain("btnCloseSettings", GameWorld.Screen());

		// Restarting with the save kept proves the toggles and the restored car were written to
		// storage, not only held in memory.
		GameWorld.Start(keepSave: true);
		PlayerProgress_Data saved = PlayerProgress.Instance.progressData;
		Assert.False(saved.isUseSound);
		Assert.True(saved.isUseShadow);
		Assert.Contains("Car_004", saved.UnlockedCar);
	}

	// The platform view from the menu logs the player in and claims the first-login achievement.
	[Fact]
	public void KadoSakuFromTheMenuLogsInClaimsTheFirstLoginAndShowsThePointsAfterARun()
	{
		GameWorld.ToMainMenu();
		GameWorld.Click("btnKadoSaku");
		// The blocker covers the menu while the login is in flight and is gone 2.5 s later.
		GameObject blocker = UnityHost.AllObjects.Single(o => o.name == "imgBlocker");
		Assert.True(blocker.activeSelf);
		GameWorld.Wait(2.5f);
		Assert.False(blocker.activeSelf);
		Assert.True(KS.IsLogin);
		// Exactly one claim, the first-login achievement, and the progress flag records it.
		Assert.Equal(new List<string> { FirstLogin }, KSServer.Claimed);
		Assert.True(PlayerProgress.Instance.progressData.isFirstLogin);
		// Two platform events in order: the menu view, then the achievement.
		Assert.Equal(new object[] { "kadoSaku", "achievement_login" }, Sent("ttPlatform").Select(e => e["source"]));

		Run();
		// After a logged-in run the result shows 50 points and a reward button, and the score sent
		// to the server is the last score truncated to int.
		Assert.Contains("txtKadoPoin: 50", GameWorld.Screen());
		Assert.Contains("button btnKadoSakuReward", GameWorld.Screen());
		Assert.Equal((int)PlayerProgress.Instance.LastScore, KSServer.Scores.Single().Value);
	}

	// A score tier sent while no player is logged in is refused; the result screen's login shows the points.
	[Fact]
	public void TheResultScreenLogsInAndShowsThePoints()
	{
		GameWorld.ToMainMenu();
		// Run(30) adds 30 to the score so the run reaches a score tier while no player is logged
		// in.
		Run(30);
		Assert.Empty(KSServer.Claimed);
		// The login from the result screen reports its own source, result_login, and shows 0
		// points.
		GameWorld.Click("btnKadoSakuLogin");
		GameWorld.Wait(1.5f);
		Assert.Contains("txtKadoPoin: 0", GameWorld.Screen());
		Assert.Equal("result_login", Sent("ttPlatform").Single()["source"]);
	}

	// Claiming points tells the points, and a second claim that it is already claimed; a second achievement
	// list (as when two fetches are in flight) replaces the first one's names.
	[Fact]
	public void ClaimingKadoPointsTellsThePointsThenThatTheyAreClaimed()
	{
		GameWorld.ToMainMenu();
		// A null callback is accepted; the 1.5 s wait lets the login finish before the achievement
		// list is fetched.
		PlatformController.ShowLogin(null);
		GameWorld.Wait(1.5f);
		PlatformController.instance.GetAchievementData();
		int done = 0;
		// Both claims call back, the one that grants points and the one that reports the item
		// claimed, so done reaches 2.
		PlatformController.instance.TriggerKadoPoin("score_10", () => done++);
		Assert.Contains("txtNotif: Success | You Get 10 Kado Poin", GameWorld.Screen());
		PlatformController.instance.TriggerKadoPoin("score_10", () => done++);
		Assert.Contains("txtNotif: You Already Claimed This Item", GameWorld.Screen());
		Assert.Equal(2, done);
	}

	// No button reaches PlatformController.LogOutGPGS; it is called here as its public method says.
	[Fact]
	public void PlayGamesLogsInFromTheAchievementsButtonReportsAchievementsAndLogsOut()
	{
		GameWorld.ToMainMenu();
		// The first press logs in; the second, once logged in, opens the achievements view.
		GameWorld.Click("btnAchievements");
		Assert.True(PlatformController.IsAuthenticated);
		Assert.Contains("txtNotif: Success Login Goggle Play Service", GameWorld.Screen());
		GameWorld.Click("btnAchievements");
		Assert.True(GameWorld.Logged("[PlayGames] ShowAchievementsUI"));

		Run();
		// A run reports the achievement at full progress, 100.
		Assert.Equal(100.0, PlayGamesPlatform.ReportedProgress["YOUR_ACHIEVEMENT_ID"]);

		PlatformController.LogOutGPGS(null);
		Assert.False(PlatformController.IsAuthenticated);
		Assert.False(PlayerProgress.Instance.progressData.isLoginGPGS);
		Assert.Contains("txtNotif: Goggle Play Service Disconnected", GameWorld.Screen());
	}

	// Nothing after the first two results, an interstitial after the next two, a video after the fifth.
	[Fact]
	public void ResultsRotateInterstitialsAndAVideoAndTheAdsPanelCachesAndShowsEachFormat()
	{
		// The debug start makes btnDebugAds available; the 8 s wait lets the menu come up after
		// btnPlay.
		GameWorld.Start(debug: true);
		GameWorld.Click("btnDebugAds");
		GameWorld.Click("btnPlay");
		GameWorld.Wait(8f);
		Run();
		Home();
		Run();
		Home();
		// The count is checked only after the second, third and fifth results; Home runs between
		// each run because every result is counted on the way back through the menu.
		Assert.Empty(Sent("interstitialAds"));
		Run();
		Assert.Single(Sent("interstitialAds"));
		Home();
		Run();
		Home();
		Run();
		Assert.Equal(2, Sent("interstitialAds").Count);
		Assert.True(GameWorld.Logged("Ads: Show Video"));

		GameWorld.Click("btnAdsTest");
		// Caching a format marks it Ready and showing it uses up the cached ad, so its label goes
		// back to None.
		foreach (string format in new[] { "Interstitial", "Video", "RewardedVideo", "Banner" })
		{
			GameWorld.Click("btnCache" + format);
			Assert.Contains("txt" + format + ": Ready", GameWorld.Screen());
			GameWorld.Click("btnShow" + format);
			Assert.Contains("txt" + format + ": None", GameWorld.Screen());
		}
	}

	// Analytics (the day streak is in PlatformTests).
	[Fact]
	public void AnalyticsCountEveryEventThePlaysAndTheKadoSakuViews()
	{
		GameWorld.ToMainMenu();
		Run();
		Home();
		Run();
		Home();
		GameWorld.Click("btnKadoSaku");

		// eventCounter numbers every sent event 1, 2, 3 and so on in sending order, with no gap,
		// across all event names.
		Assert.Equal(Enumerable.Range(1, TTAnalytics.SentEvents.Count).Cast<object>(), TTAnalytics.SentEvents.Select(e => e.Value["eventCounter"]));
		// timesPlay counts plays from 1 and appears once in the start event and once in the end
		// event of each run.
		Assert.Equal(new object[] { 1, 2 }, Sent("startPlay").Select(e => e["timesPlay"]));
		Assert.Equal(new object[] { 1, 2 }, Sent("endPlay").Select(e => e["timesPlay"]));
		Dictionary<string, object> view = Sent("ttPlatform").Single();
		// The platform view carries a session count of 1, for the single app start, and a play
		// count of 2, matching the saved total of play sessions.
		Assert.Equal(1, view["sessionCount"]);
		Assert.Equal(2, view["playCount"]);
		Assert.Equal(2, FC_AnalyticController.Instance.analyticSaveData.AnalyticSaveData_TotalPlaySession);
	}

	[Fact]
	public void EscapeClosesSettingsThenAsksToQuitAndQuitEndsTheApp()
	{
		GameWorld.ToMainMenu();
		GameWorld.Click("btnSettings");
		GameWorld.Wait(0.5f);
		// The first back press closes the open settings instead of asking to quit.
		Press(KeyCode.Escape);
		GameWorld.Wait(0.5f);
		Assert.DoesNotContain("btnCloseSettings", GameWorld.Screen());

		// With no panel open the back key asks to quit; cancel hides the question, and the third
		// press asks again.
		Press(KeyCode.Escape);
		GameWorld.Wait(0.5f);
		Assert.Contains("txtQuit: Quit the game?", GameWorld.Screen());
		GameWorld.Click("btnCancelQuit");
		GameWorld.Wait(0.5f);
		Assert.DoesNotContain("txtQuit", GameWorld.Screen());

		Press(KeyCode.Escape);
		GameWorld.Wait(0.5f);
		GameWorld.Click("btnQuit");
		// Quit sets the host's quit request.
		Assert.True(UnityHost.QuitRequested);
	}

	// The first time the menu shows, nothing has given the back key on yet.
	[Fact]
	public void EscapeOnTheFirstMenuAsksToQuit()
	{
		GameWorld.ToMainMenu();
		Press(KeyCode.Escape);
		GameWorld.Wait(0.5f);
		Assert.Contains("txtQuit: Quit the game?", GameWorld.Screen());
	}

	[Fact]
	public void TheBannersTakeTurnsEveryFiveSecondsAndATapOpensItsLink()
	{
		GameWorld.ToMainMenu();
		// Exactly one banner button is on screen at a time, so Single fails if none or several
		// show; the trailing newline makes the match cover the whole button line.
		Func<string> shown = () => new[] { "btnBanner1", "btnBanner2", "btnBanner3" }.Single(b => GameWorld.Screen().Contains("button " + b + "\n"));
		string first = shown();
		// Steps until the banner first changes, giving up after 300 steps, so the samples that
		// follow line up with a turn boundary.
		for (int steps = 0; shown() == first; steps++)
		{
			Assert.True(steps < 300, "the banner did not change within 6 s");
			UnityHost.Step();
		}
		// 2.5 s more puts each later sample in the middle of a 5 s turn, away from the switch.
		GameWorld.Wait(2.5f);
		var turns = new List<string> { shown() };
		for (int i = 0; i < 3; i++)
		{
			GameWorld.Wait(5f);
			turns.Add(shown());
		}
		// Three successive turns show three different banners and the fourth returns to the first,
		// so the banners cycle in a fixed order of three.
		Assert.Equal(3, turns.Take(3).Distinct().Count());
		Assert.Equal(turns[0], turns[3]);

		GameWorld.Click(turns[3]);
		// The opened address ends with the banner's number, taken as the last character of its
		// name with turns[3].Last().
		Assert.Equal(new List<string> { "https://example.com/promo/" + turns[3].Last() }, UnityHost.OpenedUrls);
	}

	[Fact]
	public void TheNewsMailShowsAtStartItsLinkOpensTheBackKeyClosesItAndAMissingImageShowsTheFailure()
	{
		// The start is given a news image file; the consent click and the 8 s wait let it load
		// before the checks.
		GameWorld.Start(news: "news.png");
		GameWorld.Click("btnAgree");
		GameWorld.Wait(8f);
		var news = UnityEngine.Object.FindObjectOfType<D_ImageLoader>();
		// The loaded sprite has the test image's size, 4 by 2, and the loading text is gone.
		Assert.Equal((4, 2), (news.mImage.sprite.texture.width, news.mImage.sprite.texture.height));
		Assert.DoesNotContain("txtNewsLoading", GameWorld.Screen());
		GameWorld.Click("btnNews");
		Assert.Equal(new List<string> { "https://example.com/news" }, UnityHost.OpenedUrls);

		// Loaded again while an earlier load still waits on its server: that load, failing later, leaves the image alone.
		var server = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		// The listener accepts the connection but never answers, so the first load hangs until the
		// listener stops.
		server.Start();
		// Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
		news.LoadUrl("http://127.0.0.1:" + ((System.Net.IPEndPoint)server.LocalEndpoint).Port + "/old.png");
		// The second load, from a local file URI, finishes first and sets the image.
		news.LoadUrl(new Uri(Path.Combine(AppContext.BaseDirectory, "news.png")).AbsoluteUri);
		GameWorld.Wait(1f);
		// Stopping the listener makes the older load fail only after the newer one has succeeded.
		server.Stop();
		GameWorld.Wait(1f);
		Assert.NotNull(news.mImage.sprite);
		Press(KeyCode.Escape);
		GameWorld.Wait(0.5f);
		Assert.DoesNotContain("btnNews", GameWorld.Screen());
		Assert.Contains("button btnStart", GameWorld.Screen());

		// With a missing file the news window still shows, with no sprite, and the failure is
		// logged.
		GameWorld.Start(news: "missing.png");
		GameWorld.Click("btnAgree");
		GameWorld.Wait(8f);
		Assert.Contains("button btnNews", GameWorld.Screen());
		Assert.Null(UnityEngine.Object.FindObjectOfType<D_ImageLoader>().mImage.sprite);
		Assert.True(GameWorld.Logged("Image loader OnImageFail"));
	}

	// The smart chaser pool and its chaser's controller, motor and health.
	[Fact]
	public void TheSmartPoolPrewarmsGrowsAndItsChaserDrivesTakesHitsAndLeaves()
	{
		GameWorld.ToMainMenu();
		var pool = new GameObject("SmartPool").AddComponent<ChaserPool_Smart>();
		// Initialising fills the pool with the per-star maximum for that chaser type, none of them
		// active.
		pool.InitChaser((int)CHASER_TYPE.POLICE_GRAY);
		int prewarmed = GameParam.MaxChaserPerStar[(int)CHASER_TYPE.POLICE_GRAY];
		Assert.Equal(prewarmed, pool.PoolList.Count);
		Assert.Equal(0, pool.GetTotalActiveItem());

		// With the player's car as target, the chaser covers more than one unit in its first
		// second.
		FC_ChaserController chaser = pool.GetItem();
		chaser.SetTarget(FC_Controller.Instance.mTankController.transform);
		chaser.StartEngine();
		Vector3 start = chaser.transform.position;
		GameWorld.Wait(1f);
		Assert.True(Vector3.Distance(start, chaser.transform.position) > 1f);

		var health = chaser.GetComponent<FC_ChaserHealth>();
		// After two strikes the low smoke shows; the third brings the high smoke and ends the
		// chase.
		chaser.OnLightningStrikes();
		chaser.OnLightningStrikes();
		Assert.True(health.LowDamageParticle.activeSelf);
		chaser.OnLightningStrikes();
		Assert.True(health.HiDamageParticle.activeSelf);
		Assert.False(chaser.isCanCatchPlayer);
		Assert.False(chaser.isChasing);
		// 5.5 s after it is wrecked the chaser is back in the pool, inactive.
		GameWorld.Wait(5.5f);
		Assert.False(chaser.gameObject.activeSelf);

		// Beside the north-east block (from x 15) it starts on the road; its chase time over, it turns away and leaves.
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(10f, 0f, 25f);
		// The pool hands back the same object, so its reuse starts from the state it was returned
		// in.
		Assert.Same(chaser, pool.GetItem());
		chaser.SetTarget(target);
		// Each of eight starts is checked, and every one must place it below x 15.
		for (int i = 0; i < 8; i++) { chaser.StartEngine(); Assert.True(chaser.transform.position.x < 15f); }
		// Cutting liveTime to 1 s ends the chase time early, so the chaser has turned away and
		// been deactivated within 5 s.
		chaser.liveTime = 1f;
		GameWorld.Wait(5f);
		Assert.False(chaser.gameObject.activeSelf);

		// prewarmed + 1 requests, one more than the prewarmed count, make the pool grow by one.
		for (int i = 0; i <= prewarmed; i++) pool.GetItem();
		Assert.Equal(prewarmed + 1, pool.GetTotalActiveItem());
		// The reset event returns every active chaser to the pool.
		FC_Event.ResetGame();
		Assert.Equal(0, pool.GetTotalActiveItem());
	}

	// A destroyed chaser that leaves play early (too far, or stalled) keeps its 5 s respawn timer.
	[Fact]
	public void AChaserReusedAfterItLeftIsNotTakenOutByItsOldRespawnTimer()
	{
		GameWorld.ToMainMenu();
		var pool = new GameObject("SmartPool").AddComponent<ChaserPool_Smart>();
		pool.InitChaser((int)CHASER_TYPE.AMBULANCE);
		FC_ChaserController chaser = pool.GetItem();
		var health = chaser.GetComponent<FC_ChaserHealth>();
		health.LowDamageParticle = health.HiDamageParticle = null;  // a prefab with no smoke, as the damage code allows
		chaser.SetTarget(FC_Controller.Instance.mTankController.transform);
		chaser.StartEngine();
		// MaxHp strikes wreck it.
		for (int i = 0; i < chaser.MaxHp; i++) chaser.OnLightningStrikes();
		float destroyed = Time.time;
		while (chaser.gameObject.activeSelf) UnityHost.Step();
		// It leaves play before 4.5 s have passed.
		Assert.True(Time.time - destroyed < 4.5f);

		Assert.Same(chaser, pool.GetItem());
		chaser.StartEngine();
		GameWorld.Wait(1.5f);
		// Still active 1.5 s after reuse shows the old timer did not deactivate the new run.
		Assert.True(chaser.gameObject.activeSelf);
	}

	// The self-contained chaser on wheel colliders.
	[Fact]
	public void TheSelfContainedChaserDrivesItsWheelsAndLeavesWhenDestroyedOrStalled()
	{
		GameWorld.ToMainMenu();
		// Built inactive so the wheels, mesh, bumper and smoke are all set before activation.
		GameObject car = Scenes.Obj("Chaser", null, false);
		car.AddComponent<Rigidbody>().useGravity = false;
		FC_CarSetting setting = car.AddComponent<FC_CarSetting>();
		setting.carWheelDrive = CAR_WHEEL_DRIVE.FOUR_WHEEL_DRIVE;
		var wheels = car.AddComponent<FC_WheelSetting>();
		wheels.front_wheels = new[] { Wheel(car), Wheel(car) };
		wheels.back_wheels = new[] { Wheel(car), Wheel(car) };
		var mesh = car.AddComponent<FC_PlayerCarMeshCreator>();
		mesh.currentMesh = Scenes.Obj("Body", car.transform);
		mesh.currentMesh.AddComponent<MeshRenderer>();
		var chaser = car.AddComponent<FC_Chaser>();
		chaser.mBemper = Scenes.Obj("Bumper", car.transform).AddComponent<FC_BemperChaser>();
		chaser.centerOfMass = Scenes.Obj("CenterOfMass", car.transform).transform;
		chaser.LowDamageParticle = Scenes.Obj("SmokeLow", car.transform, false);
		chaser.HiDamageParticle = Scenes.Obj("SmokeHigh", car.transform, false);
		car.SetActive(true);
		int outs = 0;
		FC_Event.ButtonHandler count = () => outs++;
		FC_Event.OnChaserOutE += count;

		chaser.SetTarget(FC_Controller.Instance.mTankController.transform);
		chaser.StartEngine();
		GameWorld.Wait(0.1f);
		// 0.1 s after the start it sits between 9.8 and 14.2 units from the player, about 12.
		Assert.InRange(chaser.targetDistance, 9.8f, 14.2f);
		// With four-wheel drive the back wheels get the full engine power as torque.
		Assert.Equal(setting.enginePower, wheels.back_wheels[0].motorTorque);
		Assert.True(chaser.isCanCatchPlayer);
		car.transform.position += 6f * Vector3.up;
		UnityHost.Step();
		Assert.False(chaser.isCanCatchPlayer);  // off the ground
		// maxCarHealth strikes wreck it: high smoke, chase over, brakes on and drive torque gone
		// from the front wheels.
		for (int i = 0; i < setting.maxCarHealth; i++) chaser.OnLightningStrikes();
		Assert.True(chaser.HiDamageParticle.activeSelf);
		Assert.False(chaser.isChasing);
		Assert.True(wheels.back_wheels[0].brakeTorque > 0f);
		Assert.Equal(0f, wheels.front_wheels[0].motorTorque);
		// 2.1 s after the wreck the car is gone.
		GameWorld.Wait(2.1f);
		Assert.False(car.activeSelf);

		// At the setting's default engine power (12) the wheels barely move a 1500 mass: it stalls and leaves after 5 s.
		car.SetActive(true);
		chaser.StartEngine();
		GameWorld.Wait(4.5f);
		Assert.True(car.activeSelf);
		GameWorld.Wait(1f);
		// Two exit events were counted, one for the wreck and one for the stall.
		FC_Event.OnChaserOutE -= count;
		Assert.False(car.activeSelf);
		Assert.Equal(2, outs);

		// Beside the north-east block (from x 15) and with no smoke set, it starts on the road and can be wrecked.
		chaser.LowDamageParticle = chaser.HiDamageParticle = null;
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(10f, 0f, 25f);
		chaser.SetTarget(target);
		car.SetActive(true);
		for (int i = 0; i < 8; i++) { chaser.StartEngine(); Assert.True(chaser.transform.position.x < 15f); }
		for (int i = 0; i < setting.maxCarHealth; i++) chaser.OnLightningStrikes();
		Assert.False(chaser.isChasing);
	}

	static WheelCollider Wheel(GameObject car) { return Scenes.Obj("Wheel", car.transform).AddComponent<WheelCollider>(); }

	// Zeus strikes lightning while hovering near the player, the flying chaser follows; both stop with the run.
	[Fact]
	public void ZeusStrikesAndTheFlyingChaserFollowsUntilTheRunEnds()
	{
		GameWorld.ToMainMenu();
		GameObject zeusObject = Scenes.Obj("Zeus", null, false);
		var zeus = zeusObject.AddComponent<FC_Chase_Zeus>();
		// Zeus strikes at the player's car.
		zeus.zeusTargetStrike = FC_Controller.Instance.mTankController.transform;
		Animator animator = Scenes.Obj("ZeusModel", zeusObject.transform).AddComponent<Animator>();
		zeusObject.SetActive(true);
		var fly = Scenes.Obj("Fly", null).AddComponent<FC_Chase_Follow_Fly>();

		GameWorld.Wait(4f);
		Assert.Contains("isStrike", animator.TriggerLog);
		// Zeus hovers 4 units up and 4 to 4.5 units from its target; the flyer holds 3 up and 3
		// away.
		Assert.Equal(4f, zeus.transform.position.y, 3);
		Assert.InRange(zeus.debug_distanceFromTarget, 4f, 4.5f);
		Assert.Equal(3f, fly.transform.position.y, 3);
		Assert.InRange(fly.debug_distanceFromTarget, 3f, 3.01f);

		Run();
		// Once the run has ended no new trigger is added over 3 s.
		int strikes = animator.TriggerLog.Count;
		GameWorld.Wait(3f);
		Assert.Equal(strikes, animator.TriggerLog.Count);
		Home();
		// Returning to the menu deactivates Zeus and clears the flyer's target.
		Assert.False(zeusObject.activeSelf);
		Assert.Null(fly.target);
	}

	// The wheel-collider race motor.
	[Fact]
	public void TheRaceMotorSteersTakesLightningAndEndsAStalledRunAsWasted()
	{
		GameWorld.ToMainMenu();
		Run();  // the player's car has run once, so the game end this motor raises finds it set up
		Home();
		GameObject car = Scenes.Obj("RaceCar", null, false);
		car.AddComponent<Rigidbody>().useGravity = false;
		FC_CarSetting setting = car.AddComponent<FC_CarSetting>();
		setting.maxCarHealth = 3;
		var motor = car.AddComponent<FC_RaceMotor>();
		motor.mCenterOfMass = Scenes.Obj("CenterOfMass", car.transform).transform;
		motor.front_wheels = new[] { Wheel(car), Wheel(car) };
		motor.back_wheels = new[] { Wheel(car), Wheel(car) };
		motor.mTrails = new[] { Scenes.Obj("TrailL", car.transform, false), Scenes.Obj("TrailR", car.transform, false) };
		motor.LowDamageParticle = Scenes.Obj("SmokeLow", car.transform, false);
		motor.HiDamageParticle = Scenes.Obj("SmokeHigh", car.transform, false);
		motor.nearCarCheck = Scenes.Obj("NearCarChecker", car.transform).AddComponent<FC_NearestCarChecker>();
		// Activated and then stepped once so the motor finishes its setup before Reset.
		car.SetActive(true);
		UnityHost.Step();
		var ends = new List<DEATH_TYPE>();
		FC_Event.DeathHandler end = type => ends.Add(type);
		FC_Event.OnGameEndedE += end;

		motor.Reset();
		motor.StartEngine();
		FC_Event.OnInput_Left_Down();
		GameWorld.Wait(0.3f);
		// Holding left turns the front wheels fully left, to minus maxSteer, while the back wheels
		// carry the engine power.
		Assert.Equal(-setting.maxSteer, motor.front_wheels[0].steerAngle);
		Assert.Equal(setting.enginePower, motor.back_wheels[0].motorTorque);
		FC_Event.OnInput_Left_Up();
		FC_Event.OnLighningStrikePlayer();
		FC_Event.OnLighningStrikePlayer();
		// A maxCarHealth of 3 minus two strikes leaves 1, and the low smoke shows.
		Assert.Equal(1, motor.CurrentCarHealth);
		Assert.True(motor.LowDamageParticle.activeSelf);

		// The stalled car ends the game as WASTED exactly once, and the motor drops its torque to
		// 0.
		GameWorld.Wait(5f);
		FC_Event.OnGameEndedE -= end;
		Assert.Equal(new List<DEATH_TYPE> { DEATH_TYPE.WASTED }, ends);
		Assert.Equal(0f, motor.back_wheels[0].motorTorque);
	}

	// The gacha scratch animation.
	[Fact]
	public void TheScratchAnimationBringsTheVoucherInScratchesAndCallsBack()
	{
		GameWorld.ToMainMenu();
		GameObject root = Scenes.Ui("GachaAnimation", null, false);
		var gacha = root.AddComponent<GachaAnimation>();
		gacha.scratchAnimator = root.AddComponent<Animator>();
		// The doScratch clip calls Call_Callback at 1 s, and the callback waits on that event.
		gacha.scratchAnimator.AddEvent("doScratch", 1f, "Call_Callback");
		gacha.rect_voucher = (RectTransform)Scenes.Ui("Voucher", root.transform).transform;
		GameObject prize = Scenes.Ui("Prize", gacha.rect_voucher, false);
		Scenes.Ui("Label", gacha.rect_voucher, false);
		UnityEngine.UI.Image scratch = Scenes.Img("Scratch", root.transform);
		UnityEngine.UI.Image backdrop = Scenes.Img("Backdrop", root.transform);
		// scracthImg and bg are non-public fields, set by reflection under those names as spelled.
		const System.Reflection.BindingFlags serialized = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
		typeof(GachaAnimation).GetField("scracthImg", serialized).SetValue(gacha, scratch);
		typeof(GachaAnimation).GetField("bg", serialized).SetValue(gacha, backdrop);
		root.SetActive(true);

		gacha.ResetView();
		// ResetView parks the voucher at (-400, -400).
		Assert.Equal(new Vector2(-400f, -400f), gacha.rect_voucher.anchoredPosition);
		int done = 0;
		gacha.PlayAnimation(new Vector2(0f, -300f), () => done++);
		// After 1.2 s the voucher has reached the origin with its prize shown and the backdrop
		// catching taps, but the callback has not fired yet; one more second plays the scratch,
		// hides the scratch image and fires it once.
		GameWorld.Wait(1.2f);
		Assert.Equal(Vector2.zero, gacha.rect_voucher.anchoredPosition);
		Assert.True(prize.activeSelf);
		Assert.True(backdrop.raycastTarget);
		Assert.Equal(0, done);
		GameWorld.Wait(1f);
		Assert.Equal(1, done);
		Assert.False(scratch.enabled);
		Assert.Equal(new[] { "resetState", "doScratch" }, gacha.scratchAnimator.TriggerLog);

		// A tap while the next voucher (its content hidden) moves in skips to the end, content shown.
		prize.SetActive(false);
		gacha.PlayAnimation(new Vector2(0f, -300f), () => done++);
		GameWorld.Wait(0.5f);
		// SkipAnim is non-public; invoking it as a tap would fires the callback at once and shows
		// the hidden prize.
		typeof(GachaAnimation).GetMethod("SkipAnim", serialized).Invoke(gacha, null);
		Assert.Equal(2, done);
		Assert.True(prize.activeSelf);
	}

	// The UI faders and scalers.
	[Fact]
	public void EachFaderAndScalerShowsThenHidesItsObject()
	{
		GameWorld.ToMainMenu();
		Transform canvas = Scenes.Ui("TestCanvas", null).transform;
		UI_CanvasFader canvasFader = Scenes.CanvasFader(Scenes.Ui("CanvasFader", canvas));
		UI_ImageFader imageFader = Scenes.ImageFader(Scenes.Ui("ImageFader", canvas));
		UI_FadeAndScalle fadeScale = Scenes.FadeScale(Scenes.Ui("FadeScale", canvas));
		UI_ScallerRect scaler = Scenes.Scaler(Scenes.Ui("Scaler", canvas));
		UI_ScrollerRect scroller = Scenes.Scroller(Scenes.Ui("Scroller", canvas));
		var objectScaler = Scenes.Obj("ObjectScaler", canvas, false).AddComponent<Object_Scaller>();
		// Object_Scaller needs a target to scale; here it scales itself.
		objectScaler.objectToScale = objectScaler.transform;
		bool shown = false, hidden = false;

		// Only the fade-scaler takes a show callback and only the scroller a hide callback; the
		// others are checked by their end values.
		canvasFader.ShowThis(); imageFader.ShowThis(); fadeScale.ShowThis(() => shown = true);
		scaler.ShowThis(); scroller.ShowThis(); objectScaler.ShowThis();
		// Half a second finishes every show: alpha 1, scale 1, and the scroller at showPost.
		GameWorld.Wait(0.5f);
		Assert.True(shown);
		Assert.Equal(1f, canvasFader.canvasToFade.alpha, 3);
		Assert.Equal(1f, imageFader.imageToFade.color.a, 3);
		Assert.Equal(1f, fadeScale.transform.localScale.x, 3);
		Assert.Equal(1f, scaler.transform.localScale.x, 3);
		Assert.Equal(scroller.showPost, scroller.rect_to_scroll.anchoredPosition);
		Assert.Equal(1f, objectScaler.transform.localScale.x, 3);

		canvasFader.HideThis(); imageFader.HideThis(); fadeScale.HideThis();
		scaler.HideThis(); scroller.HideThis(() => hidden = true); objectScaler.HideThis();
		GameWorld.Wait(0.5f);
		Assert.True(hidden);
		// Hiding leaves every object inactive and the fade-scaler's canvas at alpha 0.
		Assert.All(new Component[] { canvasFader, imageFader, fadeScale, scaler, scroller, objectScaler }, c => Assert.False(c.gameObject.activeSelf));
		Assert.Equal(0f, fadeScale.canvasToFade.alpha, 3);

		// The notification line, already hidden, still calls back when asked to hide.
		bool lineHidden = false;
		// HideThis on a line that is already hidden still runs the callback at once, with no wait.
		UnityEngine.Object.FindObjectOfType<UI_Notification>().notifLine.HideThis(() => lineHidden = true);
		Assert.True(lineHidden);
	}
}
