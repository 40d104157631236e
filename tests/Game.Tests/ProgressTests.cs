/*
 * Checks PlayerProgress rules on a newly started game: car unlocks and their event, money and
 * gacha affordability, free-coin periods, the rent timer, and restored store ids. The time checks
 * set LastTimeLogin to a string some seconds in the past. They allow a few seconds of slack for
 * the real clock.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// PlayerProgress's rules, through the splash scene's kept managers.
/// </summary>
public class ProgressTests
{
	static PlayerProgress NewProgress()
	{
		GameWorld.Start();
		return PlayerProgress.Instance;
	}

	[Fact]
	public void UnlockingAndMoneyFollowTheirRules()
	{
		PlayerProgress progress = NewProgress();
		int unlockEvents = 0;
		FC_Event.CarUnlockHandler count = id => unlockEvents++;
		FC_Event.OnCarUnlockE += count;
		progress.UnlockCar("Car_002");
		// The second unlock of the same car raises no event and adds no entry, so the list grows
		// by only one.
		progress.UnlockCar("Car_002");
		FC_Event.OnCarUnlockE -= count;
		Assert.Equal(1, unlockEvents);
		Assert.Equal(2, progress.progressData.UnlockedCar.Count);

		// Zero and negative amounts leave the start balance able to pay for a gacha; the
		// no-argument SubstractMoney then takes it to 0.
		progress.AddMoney(0);
		progress.AddMoney(-5);
		Assert.True(progress.IsCanBuyGacha);
		progress.SubstractMoney();
		Assert.Equal(0, progress.GetCurrentMoney);
		Assert.False(progress.IsCanBuyGacha);
	}

	[Fact]
	public void FreeCoinsStepThroughThePeriodsAndCountDown()
	{
		PlayerProgress progress = NewProgress();
		var left = new List<double>();
		for (int i = 0; i < 4; i++)
		{
			progress.ResetFreeMoney();
			left.Add(progress.progressData.LeftTime);
		}
		// Each reset moves on to the next period; past the last one it stays at 1800 seconds.
		Assert.Equal(new List<double> { 300, 600, 1800, 1800 }, left);

		progress.progressData.LeftTime = 300;
		progress.progressData.LastTimeLogin = DateTime.Now.AddSeconds(-100).ToString();
		// With 300 seconds left and a stamp 100 seconds old, about 200 remain, which reads as
		// 03:20.
		progress.SetRewardTime(false);
		Assert.False(progress.isFreeMoneyReady);
		Assert.InRange(progress.progressData.LeftTime, 198, 201);
		Assert.StartsWith("03:", progress.getTimeLeft);

		progress.progressData.LastTimeLogin = DateTime.Now.AddSeconds(-250).ToString();
		progress.SetRewardTime(false);
		Assert.True(progress.isFreeMoneyReady);
	}

	[Fact]
	public void TheRentTimerCountsDownFromRentTime()
	{
		PlayerProgress progress = NewProgress();
		progress.ResetRentCarTime();
		Assert.Equal(GameParam.RentTime * 60, progress.progressData.RentCarTimer);

		progress.UpdateRentCarTime(100);
		Assert.False(progress.IsRentReady);
		Assert.Equal(GameParam.RentTime * 60 - 100, progress.progressData.RentCarTimer);

		progress.UpdateRentCarTime(GameParam.RentTime * 60);
		Assert.True(progress.IsRentReady);
	}

	// Free coins and the rent timer share one stamp: each interval comes off both countdowns once, whatever moves it.
	[Fact]
	public void EachIntervalSinceTheSharedStampComesOffBothCountdownsOnce()
	{
		PlayerProgress progress = NewProgress();
		PlayerProgress_Data data = progress.progressData;
		data.LeftTime = 0;
		data.RentCarTimer = 600;
		data.LastTimeLogin = DateTime.Now.AddSeconds(-100).ToString();
		// The second call finds the stamp already moved to now, so the rent timer loses about 100
		// once, not twice.
		progress.SetRewardTime(true);
		progress.SetRewardTime(true);
		Assert.True(progress.isFreeMoneyReady);
		Assert.InRange(data.RentCarTimer, 496, 501);

		data.LastTimeLogin = DateTime.Now.AddSeconds(-100).ToString();
		// Resetting the free coins also charges the 100 seconds to the rent timer, so about 500
		// becomes about 400.
		progress.ResetFreeMoney();
		Assert.InRange(data.RentCarTimer, 393, 401);

		data.LastTimeLogin = DateTime.Now.AddSeconds(-100).ToString();
		// Resetting the rent timer charges the interval to the free-coin countdown: the 300 set
		// above becomes about 200.
		progress.ResetRentCarTime();
		Assert.InRange(data.LeftTime, 196, 201);
		Assert.Equal(GameParam.RentTime * 60, data.RentCarTimer);
	}

	[Fact]
	public void RestoredStoreIdsUnlockTheirCarsAndNamesReadWithSpaces()
	{
		PlayerProgress progress = NewProgress();
		progress.RestorePurchase(new List<string> { "com.smashydashy.car.004" });
		Assert.Contains("Car_004", progress.progressData.UnlockedCar);
		Assert.Equal("car.004", progress.GetCurrentCarID_IAP("Car_004"));

		Assert.Equal("Armored Truck", progress.GetCarName("Car_004"));
		Assert.Equal(string.Empty, progress.GetCarName("Car_999"));
	}
}
