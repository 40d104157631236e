using Fentaza.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Start-up: disclaimer, splash, the platform init queue, progress loaded, the main scene.
/// </summary>
public class StartTests
{
	[Fact]
	public void TheAgreedDisclaimerLeadsThroughTheInitQueueToTheMainMenu()
	{
		GameWorld.Start();
		Assert.Contains("btnAgree", GameWorld.Screen());
		Assert.Equal(Scenes.Splash, SceneManager.GetActiveScene().name);

		GameWorld.Click("btnAgree");
		GameWorld.Wait(8f);

		Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
		Assert.True(GameWorld.Logged("UniRxTestEvent Event Queue Finished"));
		Assert.True(PlayerProgress.Instance.isTTCoreInit);
		Assert.Equal(GameParam.DEFAULT_CAR_ID, PlayerProgress.Instance.progressData.CurrentCarID);
		Assert.Contains(TTAnalytics.SentEvents, e => e.Key == "userIdentifier");
		string screen = GameWorld.Screen();
		Assert.Contains("button btnStart", screen);
		Assert.Contains("txtCoin: 100", screen);
		Assert.DoesNotContain("btnAdsTest", screen);

		// T01's session count is saved at start: the next start reads it back.
		GameWorld.Start(keepSave: true);
		Assert.Equal(1, FC_AnalyticController.Instance.analyticSaveData.AnalyticSaveData_TotalAppSession);
	}
}
