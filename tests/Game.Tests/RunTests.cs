/*
 * Drives runs through the GameWorld and UnityHost helpers. Click returns a string naming what took
 * the tap, Wait and Step advance the simulated clock, and Screen dumps the visible buttons and
 * texts. Results are read back from the PlayerProgress, FC_Controller and analytics singletons.
 * Each test first reaches the menu or start screen. Event handlers that a test adds are removed
 * again before its asserts.
 */
using System.Collections.Generic;
using System.Linq;
using Fentaza.Analytics;
using KadoSaku.Api;
using UnityEngine;
using Xunit;

/// <summary>
/// The debug settings and cheat panel, a run, collisions, back to the menu and the rental;
/// and the rules FC_Controller joins: the score and star steps and the rental countdown.
/// </summary>
public class RunTests
{
	static FC_TankController Car { get { return FC_Controller.Instance.mTankController; } }

	/// <summary>
	/// Only active objects count, so chasers that are back in a pool but inactive read as cleared.
	/// </summary>
	static bool ChasersOut { get { return UnityHost.AllObjects.Exists(go => go.activeInHierarchy && go.GetComponent<AI_CarChaser>() != null); } }

	/// <summary>
	/// Down and up fall in separate frames, so the game sees the press in one frame and the release
	/// in the next.
	/// </summary>
	static void Tap(KeyCode key)
	{
		UnityHost.KeyDown(key);
		UnityHost.Step();
		UnityHost.KeyUp(key);
		UnityHost.Step();
	}

	/// <summary>
	/// A run ended with Space, its result screen, and the home button back to the menu.
	/// </summary>
	static void PlayRunAndGoHome()
	{
		// Asserting on Click's string catches a covered button at once. The waits give 1 s to get
		// driving, 3 s for the result screen and 4 s for the way home.
		Assert.Equal("tapped btnStart", GameWorld.Click("btnStart"));
		GameWorld.Wait(1f);
		Tap(KeyCode.Space);
		GameWorld.Wait(3f);
		Assert.Equal("tapped btnHome", GameWorld.Click("btnHome"));
		GameWorld.Wait(4f);
	}

	[Fact]
	public void TheDebugSettingsToggleTheFlagsAndTheCheatPanelWorksInTheMainScene()
	{
		GameWorld.Start(debug: true);
		// btnDebugAnalytic is tapped twice, so that flag ends off while the other three end on.
		foreach (string button in new[] { "btnDebugFPS", "btnDebugAnalytic", "btnDebugCheat", "btnDebugAds", "btnDebugAnalytic" })
			Assert.Equal("tapped " + button, GameWorld.Click(button));
		PlayerDebugMode flags = PlayerDebugMode.Instance;
		Assert.True(flags.isDebugFrameRate && flags.isCheatEnabled && flags.isAdsControllerEnabled);
		Assert.False(flags.isDebugAnalytic);

		GameWorld.Click("btnPlay");
		GameWorld.Wait(8f);
		Assert.Contains("text   txtFrameRate: FPS", GameWorld.Screen());
		Assert.Contains("button btnAdsTest", GameWorld.Screen());
		GameWorld.Click("btnCheatCoordinate");
		// The log carries the car position's own ToString, so the expected text is built from it.
		Assert.Contains("txtCheatLog: OnGetCoordinate " + Car.transform.position, GameWorld.Screen());
		GameWorld.Click("btnCheatCoins");
		GameWorld.Click("btnStart");
		GameWorld.Wait(1f);
		Assert.Equal("tapped btnCheatWasted", GameWorld.Click("btnCheatWasted"));
		GameWorld.Wait(3f);

		string screen = GameWorld.Screen();
		// The coin text reads 200 after btnCheatCoins, against the 100 a plain start shows.
		Assert.Contains("text   txtCoin: 200", screen);
		Assert.Contains("button btnHome", screen);
		Assert.True(GameWorld.Logged("Play Player_Wasted"));
	}

	[Fact]
	public void ARunFromTheMenuSteersCountsAndEndsWastedWithItsResultScreenLeaderboardAndAnalytics()
	{
		GameWorld.ToMainMenu();
		GameWorld.Click("btnStart");
		GameWorld.Wait(1f);
		string screen = GameWorld.Screen();
		Assert.DoesNotContain("btnStart", screen);
		Assert.Contains("button btnPause", screen);
		Assert.True(Car.GetCarMotor().isEngineTurnedOn);
		Assert.True(ChasersOut);

		UnityHost.KeyDown(KeyCode.A);
		GameWorld.Wait(1f);
		UnityHost.KeyUp(KeyCode.A);
		GameWorld.Wait(1f);
		// Without steering, z stays near 0 on the straight road, so more than 1 unit off means A
		// turned the car.
		Assert.True(Mathf.Abs(Car.transform.position.z) > 1f, "A steered the car off its straight road");

		// Space ends the run before the chasers do.
		Tap(KeyCode.Space);
		GameWorld.Wait(3f);
		// About 3 s pass before Space at one point a second, and the range allows for frame
		// timing. This first run also sets the high score.
		int score = PlayerProgress.Instance.LastScore;
		Assert.InRange(score, 2, 4);
		Assert.Equal(score, PlayerProgress.Instance.progressData.HighScore);
		screen = GameWorld.Screen();
		// D3 pads the score to three digits, so 3 reads as 003.
		foreach (string line in new[] { "txtCurrentScore: " + score.ToString("D3"), "txtTopScore: " + score.ToString("D3"), "txtGacha: get new car", "txtAds: free money", "button btnKadoSakuLogin" })
			Assert.Contains(line, screen);
		Assert.True(GameWorld.Logged("Leaderboard: Send To Leaderboard"));
		Assert.Contains(TTAnalytics.SentEvents, e => e.Key == "endPlay" && (int)e.Value["score"] == score);
	}

	static float NearestChaser()
	{
		// Min throws InvalidOperationException on an empty sequence, so a call with no active
		// chaser fails the test.
		return UnityHost.AllObjects.Where(go => go.activeInHierarchy && go.GetComponent<AI_CarChaser>() != null)
			.Min(go => Vector3.Distance(go.transform.position, Car.transform.position));
	}

	[Fact]
	public void AChaserDrivesAtThePlayerAndItsRamCostsHealth()
	{
		GameWorld.ToMainMenu();
		// Northward from the crossing the road is clear: only a chaser can cost the car health.
		Car.transform.position = Vector3.zero;
		Car.transform.rotation = Quaternion.identity;
		GameWorld.Click("btnStart");
		Assert.InRange(NearestChaser(), 9.8f, 14.2f);
		FC_TankHealth health = Car.GetComponent<FC_TankHealth>();
		int max = Car.GetComponent<FC_Tank_Setting>().MaxCarHealth;
		// Polls in 0.1 s steps for at most 10 s until health first drops. The assert then expects
		// exactly one hit.
		for (int i = 0; i < 100 && health.CurrentCarHealth == max; i++) GameWorld.Wait(0.1f);
		Assert.Equal(max - 1, health.CurrentCarHealth);
		Assert.True(NearestChaser() < 5f, "the chaser closed in on the car");
	}

	[Fact]
	public void ThePauseButtonStopsTheScoreAndTheClockAndASecondTapGoesOnAsDoesTheBackKey()
	{
		GameWorld.ToMainMenu();
		GameWorld.Click("btnStart");
		GameWorld.Wait(2.5f);
		Assert.Equal("tapped btnPause", GameWorld.Click("btnPause"));
		// While paused Time.time does not move, and the score stays at the 2 points earned in 2.5
		// s.
		float clock = Time.time;
		GameWorld.Wait(5f);
		Assert.Equal(clock, Time.time);
		Assert.Contains("txtScore: 002", GameWorld.Screen());

		GameWorld.Click("btnPause");
		GameWorld.Wait(1f);
		Assert.Contains("txtScore: 003", GameWorld.Screen());
		// Escape stops the score like the pause button, and in a run it opens no quit prompt.
		Tap(KeyCode.Escape);
		GameWorld.Wait(2f);
		Assert.Contains("txtScore: 003", GameWorld.Screen());
		Assert.DoesNotContain("btnQuit", GameWorld.Screen());
	}

	[Fact]
	public void TheMotorsBoostEndingAsItTurnsToReverseLetsTheTurnFinishAndARestartRightAfterAStopRunsOn()
	{
		GameWorld.ToMainMenu();
		GameWorld.Click("btnStart");
		FC_TankMotor motor = Car.GetCarMotor();
		// The start's boost ends at 1 s, inside the half second the turn to reverse takes.
		GameWorld.Wait(0.8f);
		// Set at 0.8 s, the half-second turn would run to 1.3 s. Checked at 1.4 s, the direction
		// has reached the full reverse value of -0.75.
		motor.SetMoveDir_Backward();
		GameWorld.Wait(0.6f);
		Assert.Equal(-0.75f, motor.currentMoveDir);

		motor.StopEngine();
		// Restarting in the same frame as the stop must still leave the engine on and moving 1.5 s
		// later.
		motor.StartEngine(Car.GetComponent<FC_Tank_Setting>());
		GameWorld.Wait(1.5f);
		Assert.True(motor.isEngineTurnedOn);
		Assert.True(motor.currentSpeed > 0f);
	}

	[Fact]
	public void UnderTheRentalOfferBtnStartIsCoveredWhileTheOffersButtonsWork()
	{
		GameWorld.ToMainMenu();
		// A zero timer makes the rental offer due when the run returns home.
		PlayerProgress.Instance.progressData.RentCarTimer = 0;
		PlayRunAndGoHome();
		Assert.Equal("btnStart is covered", GameWorld.Click("btnStart"));
		Assert.Equal("tapped btnNoRent", GameWorld.Click("btnNoRent"));
		GameWorld.Wait(1f);
		Assert.Equal("tapped btnStart", GameWorld.Click("btnStart"));
	}

	[Fact]
	public void FromTheBikeSpawnPointTheCarHitsTheBikeAndABuildingAndIsBustedBesideAChaser()
	{
		GameWorld.ToMainMenu();
		// The spawn point is drawn at random: runs are replayed until the car stands in front of the parked bike.
		for (int i = 0; i < 8 && Vector3.Distance(Car.transform.position, new Vector3(0f, 0f, 35f)) > 0.01f; i++)
		{
			PlayRunAndGoHome();
			// Dismisses the rental offer after each replay, so btnStart is not covered on the next
			// pass.
			GameWorld.Click("btnNoRent");
		}
		Assert.Equal(new Vector3(0f, 0f, 35f), Car.transform.position);

		GameWorld.Click("btnStart");
		GameWorld.Wait(10f);
		Assert.True(GameWorld.Logged("Achievement Complete = parking_bike"));
		// Within the 10 s the car ends exactly one hit down, and the run ends busted.
		Assert.Equal(Car.GetComponent<FC_Tank_Setting>().MaxCarHealth - 1, Car.GetComponent<FC_TankHealth>().CurrentCarHealth);
		Assert.True(GameWorld.Logged("Play Player_Busted"));
		Assert.Contains("button btnHome", GameWorld.Screen());
	}

	[Fact]
	public void AChaserThatRamsThePlayerCostsOneHitAndAKioskWithinTheSecondNone()
	{
		GameWorld.ToMainMenu();
		GameWorld.Click("btnStart");
		// Nothing in the game spawns from the smart pool: the test calls the component itself and sets the chaser on the
		// player; one hit wrecks it.
		var pool = new GameObject("SmartChasers").AddComponent<ChaserPool_Smart>();
		pool.InitChaser((int)CHASER_TYPE.AMBULANCE);
		FC_ChaserController chaser = pool.GetItem();
		// With 1 HP the chaser is wrecked by its own ram, leaving it at 0 health.
		chaser.MaxHp = 1;
		chaser.SetTarget(Car.transform);
		chaser.StartEngine();
		int max = Car.GetComponent<FC_Tank_Setting>().MaxCarHealth;
		FC_TankHealth health = Car.GetComponent<FC_TankHealth>();

		// The ram comes at about 1.8 s, the first kiosk at about 2.5 s.
		GameWorld.Wait(3f);
		Assert.Equal(max - 1, health.CurrentCarHealth);
		Assert.Equal(0, chaser.GetComponent<FC_ChaserHealth>().CurrentCarHealth);
		Assert.True(GameWorld.Logged("Achievement Complete = ambulance"));
		// The ambulance achievement goes to analytics with achievementID 1.
		Assert.Contains(TTAnalytics.SentEvents, e => e.Key == "achievement" && (int)e.Value["achievementID"] == 1);

		// The second kiosk at about 5.5 s costs a hit.
		GameWorld.Wait(3f);
		Assert.Equal(max - 2, health.CurrentCarHealth);
	}

	[Fact]
	public void HomeAfterARunRespawnsTheCarClearsTheChasersAndOffersARental()
	{
		GameWorld.ToMainMenu();
		// The rent wait runs on the real clock; here it is over.
		PlayerProgress.Instance.progressData.RentCarTimer = 0;
		PlayRunAndGoHome();

		string screen = GameWorld.Screen();
		Assert.Contains("button btnStart", screen);
		Assert.DoesNotContain("btnHome", screen);
		Assert.DoesNotContain("txtLoadingInfo", screen);
		Assert.Contains("button btnRent", screen);
		Assert.Contains("button btnNoRent", screen);
		Assert.Contains("txtRentCarName: ", screen);
		// Home puts the car back on one of the spawner points at full health, with no active
		// chasers left.
		Assert.Contains(FC_CarSpawnerPoints.Instance.spawnPoints, p => Vector3.Distance(p.position, Car.transform.position) < 0.01f);
		Assert.Equal(Car.GetComponent<FC_Tank_Setting>().MaxCarHealth, Car.GetComponent<FC_TankHealth>().CurrentCarHealth);
		Assert.False(ChasersOut);
	}

	[Fact]
	public void WithNoCarLeftToRentHomeStillHidesTheTransitionAndGivesTheBackKeyBack()
	{
		GameWorld.ToMainMenu();
		PlayerProgress progress = PlayerProgress.Instance;
		progress.progressData.RentCarTimer = 0;
		// With every Elite and Unique car owned there is nothing to offer, so no btnRent shows.
		foreach (GameData_CarList car in progress.AvailableCars.Where(c => c.Car_Rarity == GameParam.Elite || c.Car_Rarity == GameParam.Unique))
			progress.UnlockCar(car.Car_ID);
		PlayRunAndGoHome();

		string screen = GameWorld.Screen();
		Assert.Contains("button btnStart", screen);
		Assert.DoesNotContain("txtLoadingInfo", screen);
		Assert.DoesNotContain("btnRent", screen);
		// The back key works again in the menu: it brings up btnQuit.
		Tap(KeyCode.Escape);
		Assert.Contains("button btnQuit", GameWorld.Screen());
	}

	[Fact]
	public void ACarRentedForAVideoLastsRentLifeRunsThenTheLastCarComesBack()
	{
		GameWorld.ToMainMenu();
		PlayerProgress_Data data = PlayerProgress.Instance.progressData;
		data.RentCarTimer = 0;
		PlayRunAndGoHome();
		// The offer screen is kept before the tap, so the rented car's name can be checked once it
		// is known.
		string offer = GameWorld.Screen();
		Assert.Equal("tapped btnRent", GameWorld.Click("btnRent"));
		GameWorld.Wait(3f);

		string rented = data.CurrentCarID;
		Assert.Contains("txtRentCarName: " + PlayerProgress.Instance.GetCarName(rented), offer);
		Assert.Equal(rented, Car.currentCarID);
		Assert.Equal(GameParam.DEFAULT_CAR_ID, data.LastCarID);
		Assert.Contains(TTAnalytics.SentEvents, e => e.Key == "rental" && (bool)e.Value["isAccepted"]);
		Assert.Contains(TTAnalytics.SentEvents, e => e.Key == "videoAds" && (string)e.Value["shownAt"] == "rental");
		Assert.Contains("button btnStart", GameWorld.Screen());

		var lives = new List<int>();
		var spawns = 0;
		FC_Event.ButtonHandler countSpawn = () => spawns++;
		FC_Event.OnSpawnPlayerCarE += countSpawn;
		// The recorded lives are 2, 1 and -1, which makes RentLife 3. In the run where the rental
		// ends, the life drops past 0 to -1 and the default car is current again.
		for (int i = 0; i < GameParam.RentLife; i++)
		{
			PlayRunAndGoHome();
			lives.Add(data.RentCarLife);
		}
		FC_Event.OnSpawnPlayerCarE -= countSpawn;
		Assert.Equal(new List<int> { 2, 1, -1 }, lives);
		// The player-spawn event is raised once across the three returns home.
		Assert.Equal(1, spawns);
		Assert.Equal(GameParam.DEFAULT_CAR_ID, data.CurrentCarID);
		Assert.Equal(GameParam.DEFAULT_CAR_ID, Car.currentCarID);
	}

	[Fact]
	public void TheScoreGainsOneASecondAndEachExtraTheStarRisesEveryScorePerStarAndBothStopAtTheEnd()
	{
		GameWorld.ToMainMenu();
		var ranks = new List<int>();
		FC_Event.ValuesHandler rankUp = rank => ranks.Add(rank);
		FC_Event.OnChaseStarRankUpE += rankUp;
		GameWorld.Click("btnStart");
		GameWorld.Wait(3.5f);
		// 3 points in 3.5 s, and no star rank-up below ScorePerStar.
		Assert.Contains("txtScore: 003", GameWorld.Screen());
		Assert.Empty(ranks);

		// The expected 043 means ScorePerStar is 20: 3 + 40 = 43. Crossing two steps raises ranks
		// 2 and 3 within one frame.
		FC_Event.OnExtraScore(2 * GameParam.ScorePerStar);
		UnityHost.Step();
		string screen = GameWorld.Screen();
		Assert.Contains("txtScore: 043", screen);
		Assert.Contains("txtStar: 3", screen);
		Assert.Equal(new List<int> { 2, 3 }, ranks);

		Tap(KeyCode.Space);
		// After Space ends the run, extra score is ignored: LastScore stays 43 and no rank event
		// follows.
		FC_Event.OnExtraScore(GameParam.ScorePerStar);
		GameWorld.Wait(3f);
		FC_Event.OnChaseStarRankUpE -= rankUp;
		Assert.Equal(43, (int)PlayerProgress.Instance.LastScore);
		Assert.Equal(new List<int> { 2, 3 }, ranks);
		Assert.Contains("txtCurrentScore: 043", GameWorld.Screen());
	}
}
