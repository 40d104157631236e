/*
 * Plays the game through named taps and waits on the simulated clock, then checks two things. One
 * is what the screen shows, parsed from Screen's text lines by Shown. The other is the saved
 * progress in PlayerProgress. Store, package and social services are steered through their test
 * hooks, such as TTIAP.Test_MarkBought and PackageChecker.InstalledPackages. Each test begins with
 * GameWorld.Start or ToMainMenu, which wipe the save folder unless keepSave is set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fentaza.Analytics;
using Fentaza.IAP;
using Fentaza.PackageChecker;
using Newtonsoft.Json.Linq;
using Touchten.Social;
using UnityEngine;
using Xunit;

/// <summary>
/// The garage, the gacha, sharing and progress, through the example's scenes; and the gacha's
/// rarity draw.
/// </summary>
public class GarageGachaTests
{
	static PlayerProgress_Data Data { get { return PlayerProgress.Instance.progressData; } }

	// What the screen shows in the Text with this name ("" when it shows none).
	static string Shown(string name)
	{
		// A Text appears as a line "text   <name>: <value>". Taking the first line that matches
		// avoids catching a name that only ends with the one asked for.
		string line = GameWorld.Screen().Split('\n').FirstOrDefault(l => l.Contains("text   " + name + ": "));
		// The value is everything after the first ": ". A trailing '\r' is trimmed in case the
		// text uses CRLF line ends.
		return line == null ? "" : line.Substring(line.IndexOf(": ") + 2).TrimEnd('\r');
	}

	static void Tap(string name, float wait = 1f)
	{
		// Fails at once if the button was not found or could not be tapped, rather than at a
		// later, less clear assertion.
		Assert.StartsWith("tapped", GameWorld.Click(name));
		GameWorld.Wait(wait);
	}

	// The garage row holds the cars of the list in use; a drag to i/(count - 1) centres car i.
	static void ScrollTo(int i)
	{
		// With 6 cars, ScrollTo(1) drags to 1/5 = 0.2.
		Assert.StartsWith("dragged", Program.Drag("svCars", i / (PlayerProgress.Instance.AvailableCars.Count - 1f)));
		GameWorld.Wait(1f);
	}

	// A run started from the menu ends by itself against a building: the result screen shows.
	static void PlayARun()
	{
		// 15 s of game time lets the run end on its own; the result screen's gacha button proves
		// it ended.
		Tap("btnStart", 15f);
		Assert.Contains("button btnGoToGacha", GameWorld.Screen());
	}

	[Fact]
	public void GarageShowsPriceOrStatusTheUnpaidStoreFailsAndOwnedCarsAreUsed()
	{
		GameWorld.ToMainMenu();
		Tap("btnGarage", 3f);
		// Comparing tuples checks name and price together, and a failure shows both.
		Assert.Equal(("Pickup", "USE THIS"), (Shown("txtCarName"), Shown("txtCarPrice")));
		ScrollTo(1);
		Assert.Equal(("City Van", "Not Available"), (Shown("txtCarName"), Shown("txtCarPrice")));
		Tap("btnUseOrBuy");
		// Without a purchase the store fails, and the car stays locked.
		Assert.Equal("Purchase Failed!", Shown("txtNotif"));
		Assert.DoesNotContain("Car_002", Data.UnlockedCar);

		// Bought on another device: the store's count says so, and the tap on the message unlocks and uses it.
		TTIAP.Test_MarkBought("com.smashydashy.car.002");
		Tap("btnUseOrBuy");
		Assert.Equal("Already Purchased", Shown("txtNotif"));
		// Closing the message is what unlocks the car and makes it current; the longer wait lets
		// the menu come back.
		Tap("btnCloseNotif", 2f);
		Assert.Equal("Car_002", Data.CurrentCarID);
		Assert.Equal("Car_002", FC_Controller.Instance.mTankController.currentCarID);
		Assert.Contains("button btnStart", GameWorld.Screen());

		// The garage opens at the current car; the owned Pickup is used again.
		Tap("btnGarage", 3f);
		Assert.Equal("City Van", Shown("txtCarName"));
		// The garage opened at City Van, so the row must be moved back to index 0 to reach the
		// owned Pickup.
		ScrollTo(0);
		Tap("btnUseOrBuy", 2f);
		Assert.Equal("Car_001", Data.CurrentCarID);
		Assert.Equal("Car_001", FC_Controller.Instance.mTankController.currentCarID);
	}

	[Fact]
	public void InstallAppCarLinksToItsStoreAndKadoSakuCarAsksForLoginUntilTheyCanBeClaimed()
	{
		GameWorld.ToMainMenu();
		Tap("btnGarage", 3f);
		ScrollTo(4);
		Assert.Equal(("Partner Buggy", "INSTALL"), (Shown("txtCarName"), Shown("txtCarPrice")));
		Tap("btnUseOrBuy");
		Assert.Contains("https://example.com/apps/partner-buggy", UnityHost.OpenedUrls);
		Assert.DoesNotContain("Car_005", Data.UnlockedCar);

		// Installing the partner package later turns this car's INSTALL into CLAIM, as checked
		// after ScrollTo(4) below.
		PackageChecker.InstalledPackages.Add("com.partner.buggy");
		ScrollTo(5);
		Assert.Equal(("Platform Coupe", "LOGIN"), (Shown("txtCarName"), Shown("txtCarPrice")));
		// The LOGIN tap signs in, after which the same car offers CLAIM.
		Tap("btnUseOrBuy", 2f);
		Assert.Equal("CLAIM", Shown("txtCarPrice"));
		// Back in the menu, the rental check's blocker is up for a second after the reset.
		Tap("btnUseOrBuy", 3f);
		Assert.Equal("Car_006", Data.CurrentCarID);

		Tap("btnGarage", 3f);
		ScrollTo(4);
		Assert.Equal("CLAIM", Shown("txtCarPrice"));
		Tap("btnUseOrBuy", 2f);
		Assert.Equal("Car_005", Data.CurrentCarID);
		Assert.Contains("Car_006", Data.UnlockedCar);
	}

	[Fact]
	public void CheatUnlocksAllCarsFromTheGarage()
	{
		GameWorld.Start(debug: true);
		// A wait of 0: the cheat only sets a flag, which btnPlay then reads.
		Tap("btnDebugCheat", 0f);
		Tap("btnPlay", 8f);
		// In cheat mode the car list in use is longer than the debug available-car list, so some
		// cars start locked.
		Assert.True(PlayerProgress.Instance.AvailableCars.Count > JArray.Parse(PlayerProgress.Instance.json_Debug_AvaialbleCar.text).Count);
		Tap("btnGarage", 3f);
		ScrollTo(3);
		Assert.Equal("Not Available", Shown("txtCarPrice"));

		Tap("btnUnlockAllCars");
		Assert.Equal(PlayerProgress.Instance.AvailableCars.Select(c => c.Car_ID).OrderBy(id => id), Data.UnlockedCar.OrderBy(id => id));
		ScrollTo(2);
		Assert.Equal("USE THIS", Shown("txtCarPrice"));
	}

	[Fact]
	public void GachaPaysDrawsScratchesDeliversAndSelectsTheCarThenAsksForCoinsAndShares()
	{
		GameWorld.ToMainMenu();
		PlayARun();
		Tap("btnGoToGacha", 2f);
		Assert.Equal("100", Shown("txtCoin"));
		Tap("btnVoucher2");
		// The second voucher took all 100 coins. Its text is read after the tap, which is when it
		// shows the rarity drawn.
		Assert.Equal("0", Shown("txtCoin"));
		string rarity = Shown("txtVoucher2");

		// 8 s covers the scratch and the delivery of the car.
		GameWorld.Wait(8f);
		string car = Data.CurrentCarID;
		Assert.Equal(rarity, PlayerProgress.Instance.GetCarDataOnID(car).Car_Rarity);
		Assert.Contains(car, Data.UnlockedCar);
		Assert.Equal(car, FC_Controller.Instance.mTankController.currentCarID);
		Assert.Contains("button btnPlayNewCar", GameWorld.Screen());
		Assert.Contains(TTAnalytics.SentEvents, e => e.Key == "gatcha");

		Tap("btnShareGacha");
		Tap("btnPostTwitter");
		Assert.Equal("Success!", Shown("txtNotif"));
		Assert.EndsWith(GameParam.Share_TW_Gacha, TTSocial.Posts.Single().Text);
		Assert.Contains(TTAnalytics.SentEvents, e => e.Key == "sharing" && (string)e.Value["shareAt"] == "acquireCar");

		Tap("btnCloseShare");
		Tap("btnGachaAgain", 2f);
		Tap("btnVoucher1");
		// With 0 coins the first voucher is refused, and neither the current car nor the coins
		// change.
		Assert.Equal("Not Enough Coin", Shown("txtNotif"));
		Assert.Equal(car, Data.CurrentCarID);
		Assert.Equal(0, Data.CurrentMoney);
	}

	[Fact]
	public void EachDrawGivesACarOfTheDrawnRarityNeverAnInstallAppCar()
	{
		GameWorld.ToMainMenu();
		PlayARun();
		Tap("btnGoToGacha", 2f);
		var gacha = Object.FindObjectOfType<GachaController>();
		const BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
		// GetGachaCar and carRarity are private, so they are reached by reflection. Each call
		// draws a rarity, stores it in carRarity and returns a car ID.
		MethodInfo draw = typeof(GachaController).GetMethod("GetGachaCar", own);
		FieldInfo drawnRarity = typeof(GachaController).GetField("carRarity", own);

		var counts = new Dictionary<string, int>();
		// 1000 draws give expected counts of 500, 300 and 200.
		for (int i = 0; i < 1000; i++)
		{
			GameData_CarList car = PlayerProgress.Instance.GetCarDataOnID((string)draw.Invoke(gacha, null));
			Assert.Equal((string)drawnRarity.GetValue(gacha), car.Car_Rarity);
			Assert.NotEqual(CAR_UNLOCK_CASE.INSTALL_APPS, car.Car_Unlock_Case);
			counts[car.Car_Rarity] = counts.GetValueOrDefault(car.Car_Rarity) + 1;
		}
		// The weights are 50, 30 and 20.
		Assert.InRange(counts[GameParam.Casual], 430, 570);
		Assert.InRange(counts[GameParam.Unique], 240, 360);
		Assert.InRange(counts[GameParam.Elite], 150, 250);
	}

	[Fact]
	public void ResultScreenSharesToFacebookTwitterAndInstagramWhenInstalled()
	{
		GameWorld.ToMainMenu();
		PlayARun();
		Tap("btnShare");
		Tap("btnShareFacebook");
		Tap("btnShareTwitter");
		Tap("btnShareInstagram");
		// Without the Instagram package the share is refused and posts nothing.
		Assert.Equal("Instagram Not Found", Shown("txtNotif"));
		Assert.Equal(new[] { "Facebook", "Twitter" }, TTSocial.Posts.Select(p => p.Network));

		PackageChecker.InstalledPackages.Add("com.instagram.android");
		Tap("btnShareInstagram");
		Assert.Equal("Success!", Shown("txtNotif"));
		// Each post's last space-separated word is its tag. Facebook's is "": its text is empty or
		// ends with a space. The other two end with the GameParam share tags.
		Assert.Equal(new[] { "", GameParam.Share_TW_Result, GameParam.Share_IG_Result },
			TTSocial.Posts.Select(p => p.Text.Split(' ').Last()));
		Assert.All(TTSocial.Posts, p => Assert.NotNull(p.Image));
		Assert.Equal(3, TTAnalytics.SentEvents.Count(e => e.Key == "sharing" && (string)e.Value["shareAt"] == "resultScreen"));
	}

	[Fact]
	public void CoinsCarsAndTheHighScoreAreKeptAcrossStartsAndALowerRunKeepsTheHighScore()
	{
		GameWorld.ToMainMenu();
		Assert.Equal(("100", GameParam.DEFAULT_CAR_ID), (Shown("txtCoin"), Data.CurrentCarID));
		// A high score of 999 is set before the run, so an ordinary run scores lower and must not
		// replace it.
		PlayerProgress.Instance.LastScore = 999;
		PlayerProgress.Instance.SetHighScore();

		PlayARun();
		Assert.Equal("999", Shown("txtTopScore"));
		Assert.NotEqual("999", Shown("txtCurrentScore"));
		Tap("btnFreeMoney");
		int coins = Data.CurrentMoney;
		Assert.True(coins > 100);

		// keepSave leaves the save folder in place, so coins and the high score must come back
		// from it.
		GameWorld.ToMainMenu(keepSave: true);
		Assert.Equal(coins.ToString(), Shown("txtCoin"));
		Assert.Equal(999, Data.HighScore);
		// The extra coins did not buy anything, so only the default car is unlocked.
		Assert.Equal(new List<string> { "Car_001" }, Data.UnlockedCar);
	}

	[Fact]
	public void CheatModeLoadsTheDebugCarListWithoutCachingIt()
	{
		GameWorld.Start(debug: true);
		string allCars = PlayerProgress.Instance.json_Debug_ALLCar.text;
		// Renaming one ID in the debug list marks which list was loaded. Car_073 can only come
		// from this replaced text.
		PlayerProgress.Instance.json_Debug_ALLCar = new TextAsset(allCars.Replace("\"Car_072\"", "\"Car_073\""));
		Tap("btnDebugCheat", 0f);
		Tap("btnPlay", 8f);

		Assert.Contains(PlayerProgress.Instance.AvailableCars, c => c.Car_ID == "Car_073");
		// The loaded list is used (AvailableCars) but not written into the saved progress.
		Assert.DoesNotContain("Car_073", Data.AvailableCar);
	}
}
