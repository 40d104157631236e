// The main scene's UI. The views that belong to the main game (menu, logo, gameplay, result, news) sit on a
// canvas under mainGameRoot, so FC_GameView hides them with the town while the garage or the gacha shows; the
// windows every view uses (transition, settings, coins, share, notification, cross-promotion banners, debug
// panels), the blocker, then the windows that raise it (rental offer, quit prompt) so that they are drawn over it,
// and FC_GameView itself sit on the scene's canvas.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildMainUI()
	{
		Transform view = Ui("MainGameCanvas", mainGameRoot.transform).transform;
		BuildMainMenu(view);
		BuildGameplay(view);
		BuildGameOver(view);
		BuildNews(view);

		BuildScreenTransition(canvas);
		BuildSettings(canvas);
		BuildCoin(canvas);
		BuildShare(canvas);
		BuildNotification(canvas);
		BuildBanners(canvas);
		BuildDebugPanels(canvas);

		var blocker = Add<UI_Handler_OnKadoSakuView>(Ui("KadoSakuView", canvas));
		blocker.img_blocker = Tinted(Img("imgBlocker", blocker.transform, false), 0.5f).gameObject;
		BuildRentCar(canvas);
		BuildQuitPrompt(canvas);

		var gameView = Add<FC_GameView>(Obj("GameView", canvas));
		gameView.MainGame = mainGameRoot;
		gameView.Garage = garageRoot;
		gameView.Gacha = gachaRoot;
	}

	/// <summary>
	/// A scroller that the scene holds shown (the menu and the coins are up when the scene opens).
	/// </summary>
	static UI_ScrollerRect Shown(UI_ScrollerRect scroller)
	{
		scroller.InstantShow();
		return scroller;
	}

	static Image Tinted(Image image, float alpha)
	{
		image.color = new Color(0f, 0f, 0f, alpha);
		return image;
	}

	/// <summary>
	/// A UI_NotifLine: the line scales up from y 0 while its text slides in from the right.
	/// </summary>
	static UI_NotifLine NotifLine(GameObject go, Image line, Text text)
	{
		var notif = Add<UI_NotifLine>(go);
		notif.mLine = line.rectTransform;
		notif.mText = text;
		notif.textShowPost = Vector3.zero;
		notif.textHidePost = new Vector3(600f, 0f, 0f);
		notif.InstantHide();
		return notif;
	}

	static void BuildMainMenu(Transform parent)
	{
		GameObject root = Ui("MainMenu", parent);
		var menu = Add<UI_Animator_MainMenu>(root);
		menu.imgFader = Tinted(Img("imgMenuFader", root.transform), 0.2f);
		menu.btnStart = Btn("btnStart", root.transform);
		menu.imgStartGame = Shown(Scroller(Img("imgStartGame", root.transform).gameObject));
		Label("txtTapToStart", menu.imgStartGame.transform, "TAP TO START");
		menu.btnSettings = Shown(Scroller(Btn("btnSettings", root.transform).gameObject));
		menu.btnGarrage = Shown(Scroller(Btn("btnGarage", root.transform).gameObject));
		menu.btnKadoSaku = Shown(Scroller(Btn("btnKadoSaku", root.transform).gameObject));
		menu.btnAchievement = Btn("btnAchievements", root.transform);
		menu.btnGPGSAnim = Shown(Scroller(menu.btnAchievement.gameObject));

		var logo = Add<UI_Animator_GameLogo>(Ui("GameLogo", parent));
		logo.imgLogo = Img("imgLogo", logo.transform).rectTransform;
		logo.imgLogo.anchoredPosition = new Vector2(0f, -60f);
		logo.animTime = 0.5f;
	}

	/// <summary>
	/// The run's UI. The steering areas take a press and a release (FC_Event.OnInput_Left/Right_Down and _Up);
	/// here the A and D keys raise the same events through Debug_GameInput.
	/// </summary>
	static void BuildGameplay(Transform parent)
	{
		GameObject root = Ui("Gameplay", parent);
		var gameplay = Add<UI_Animator_Gameplay>(root);
		gameplay.InputLeft = Img("InputLeft", root.transform, false).gameObject;
		gameplay.InputRight = Img("InputRight", root.transform, false).gameObject;
		gameplay.infoInput_Left = Scroller(Label("txtInfoLeft", root.transform, "Hold left to steer left").gameObject);
		gameplay.infoInput_Right = Scroller(Label("txtInfoRight", root.transform, "Hold right to steer right").gameObject);
		gameplay.scrollPause = Scroller(Btn("btnPause", root.transform, FC_Event.OnPauseButton).gameObject);
		gameplay.scrollScore = Scroller(Img("Score", root.transform).gameObject);
		controller.txtScore = Label("txtScore", gameplay.scrollScore.transform, "000");
		gameplay.scrollStar = Scroller(Img("Star", root.transform).gameObject);
		controller.txtStar = Label("txtStar", gameplay.scrollStar.transform, "1");

		var steering = Add<UI_Animator_GameSteeringInput>(Ui("SteeringInput", parent));
		steering.indicatorLeft = Img("imgSteerLeft", steering.transform, false).rectTransform;
		steering.indicatorLeft.anchoredPosition = new Vector2(-200f, 0f);
		steering.indicatorRight = Img("imgSteerRight", steering.transform, false).rectTransform;
		steering.indicatorRight.anchoredPosition = new Vector2(200f, 0f);
	}

	static void BuildGameOver(Transform parent)
	{
		GameObject root = Ui("GameOver", parent);
		var over = Add<UI_Animator_GameOver>(root);
		Transform t = root.transform;
		over.animTime = 0.3f;
		over.GameOverFader = Tinted(Img("imgGameOverFader", t, false), 0f);
		over.iconNotifAchievement = Img("imgAchievementNotif", t, false);

		GameObject notif = Ui("DeathNotif", t);
		over.notifLine = NotifLine(notif, Img("imgDeathLine", notif.transform), Label("txtDeath", notif.transform));

		over.currentScore = Scroller(Img("CurrentScore", t).gameObject);
		over.txtCurrentScore = Label("txtCurrentScore", over.currentScore.transform, "000", false);
		GameObject topScore = Img("TopScore", t).gameObject;
		over.txtTopScore = Label("txtTopScore", topScore.transform, "000");
		over.topScore = Scaler(topScore);

		over.lineGacha = Scroller(Img("LineGacha", t).gameObject);
		over.gachaText = Label("txtGacha", over.lineGacha.transform);
		over.btnGoToGacha = Btn("btnGoToGacha", over.lineGacha.transform).gameObject;

		over.lineAds = Scroller(Img("LineAds", t).gameObject);
		over.adsText = Label("txtAds", over.lineAds.transform);
		over.btnGoToAds = Btn("btnWatchVideo", over.lineAds.transform, null, false).gameObject;
		over.btnFreeMoney = Btn("btnFreeMoney", over.lineAds.transform, null, false).gameObject;

		over.lineKadosaku = Scroller(Img("LineKadoSaku", t).gameObject);
		over.kadosakuLogin = Ui("KadoSakuLogin", over.lineKadosaku.transform, false);
		over.btnLogin = Btn("btnKadoSakuLogin", over.kadosakuLogin.transform);
		over.kadosakuReward = Ui("KadoSakuReward", over.lineKadosaku.transform, false);
		over.kadosakuUI = Add<KadoSakuResultUI>(over.kadosakuReward);
		over.kadosakuUI.kadoPoin = Label("txtKadoPoin", over.kadosakuReward.transform, "- - -");
		over.btnReward = Btn("btnKadoSakuReward", over.kadosakuReward.transform);

		over.ss_fader = FadeScale(Ui("ScreenShot", t));
		over.ssImg = Add<RawImage>(Ui("imgScreenShot", over.ss_fader.transform));

		over.buttons_fader = FadeScale(Ui("ResultButtons", t));
		over.btnShare = Btn("btnShare", over.buttons_fader.transform);
		Btn("btnHome", over.buttons_fader.transform, () => FC_SceneManager.Instance.GoToScene(Views.VIEW_MAIN_GAME));

		over.buttons_share = FadeScale(Ui("ResultShare", t));
		over.shareFB = Btn("btnShareFacebook", over.buttons_share.transform);
		over.shareTwitter = Btn("btnShareTwitter", over.buttons_share.transform);
		over.shareInsta = Btn("btnShareInstagram", over.buttons_share.transform);
	}

	/// <summary>
	/// The rental offer: the offered car (its own FC_PlayerCarMeshCreator prefab, spawned at RentCarSpot) on a stage
	/// that scales in, between two faded backgrounds, with the yes and no buttons and the car's name. The spot stays
	/// active: the three special cars look up their FC_MaterialSetter among active children.
	/// </summary>
	static void BuildRentCar(Transform parent)
	{
		GameObject root = Ui("RentCar", parent);
		var rent = Add<FC_RentCar>(root);
		Transform t = root.transform;
		rent.fader_bg1 = ImageFader(Tinted(Img("imgRentBackground", t), 0f).gameObject);
		rent.fader_bg2 = ImageFader(Img("imgRentPanel", t).gameObject);
		rent.scale_carSpot = Scaler(Img("imgRentCarSpot", t).gameObject);

		GameObject stage = Obj("RentCarStage", t, false);
		stage.transform.localScale = Vector3.zero;
		rent.carParentScaller = Add<Object_Scaller>(stage);
		rent.carParentScaller.objectToScale = stage.transform;

		GameObject prefab = UnityHost.NewPrefab("RentCarMesh");
		var carPrefab = Add<FC_PlayerCarMeshCreator>(prefab);
		carPrefab.meshParent = prefab.transform;
		const BindingFlags linked = BindingFlags.Instance | BindingFlags.NonPublic;
		typeof(FC_RentCar).GetField("carPrefab", linked).SetValue(rent, carPrefab);
		typeof(FC_RentCar).GetField("spawnPoint", linked).SetValue(rent, Obj("RentCarSpot", t).transform);

		rent.btn_norent = Btn("btnNoRent", t);
		rent.scale_btnNo = Scaler(rent.btn_norent.gameObject);
		rent.btn_rent = Btn("btnRent", t);
		rent.scale_btnYes = Scaler(rent.btn_rent.gameObject);
		rent.txtCarName = Label("txtRentCarName", t);
		rent.scale_txtName = Scaler(rent.txtCarName.gameObject);
		rent.txtRentAds = Label("txtRentAds", t);
		rent.scale_txtRentAds = Scaler(rent.txtRentAds.gameObject);
	}

	/// <summary>
	/// Cross-promotion: three banners that take turns, each opening its link.
	/// </summary>
	static void BuildBanners(Transform parent)
	{
		var promo = Add<crosspromoteHandler>(Ui("CrossPromotion", parent));
		string[] links = { "https://example.com/promo/1", "https://example.com/promo/2", "https://example.com/promo/3" };
		promo.banners = new Button[links.Length];
		for (int i = 0; i < links.Length; i++)
		{
			string link = links[i];
			promo.banners[i] = Btn("btnBanner" + (i + 1), promo.transform, () => promo.ClickedBanner(link), false);
		}
	}

	/// <summary>
	/// The news window: D_ImageLoader.LoadUrl fills btnNews's image (a tap on it runs the callback given to SetButton);
	/// the close button hides the window.
	/// </summary>
	static void BuildNews(Transform parent)
	{
		var window = Add<UI_Animator_News>(Ui("News", parent));
		GameObject w = Ui("NewsWindow", window.transform);
		window.scaler_news = FadeScale(w);
		var news = window.imageLoader = Add<D_ImageLoader>(w);
		news.loaderBtn = Btn("btnNews", w.transform, null, false);
		news.mImage = news.loaderBtn.image;
		news.loadingLoader = Label("txtNewsLoading", w.transform, "Loading...", false).gameObject;
		Btn("btnCloseNews", w.transform, FC_Event.OnHandleUI_New_Hide);
	}

	static void BuildSettings(Transform parent)
	{
		GameObject root = Ui("Settings", parent);
		var settings = Add<UI_Animator_Settings>(root);
		GameObject window = Ui("SettingsWindow", root.transform);
		settings.scaler_setting = FadeScale(window);
		settings.txtGameVersion = Label("txtVersion", window.transform);
		settings.btnCloseSetting = Btn("btnCloseSettings", window.transform);
		settings.btnRestorePurchase = Btn("btnRestorePurchase", window.transform);
		settings.btnSupport = Btn("btnSupport", window.transform);
		Btn("btnSound", window.transform, () => PlayerProgress.Instance.ToggleSound());
		Btn("btnShadow", window.transform, () => PlayerProgress.Instance.ToggleShadow());
	}

	static void BuildQuitPrompt(Transform parent)
	{
		var prompt = Add<UI_Animator_QuitPrompt>(Ui("QuitPrompt", parent));
		prompt.quitWindow = Ui("QuitWindow", prompt.transform, false).transform;
		Label("txtQuit", prompt.quitWindow, "Quit the game?");
		Btn("btnQuit", prompt.quitWindow, prompt.QuitGame);
		Btn("btnCancelQuit", prompt.quitWindow, prompt.CancelQuit);
		prompt.quitWindow.localScale = Vector3.zero;
	}

	static void BuildCoin(Transform parent)
	{
		GameObject root = Img("Coin", parent).gameObject;
		var coin = Add<UI_Coin>(root);
		coin.txtCoin = Label("txtCoin", root.transform, "0");
		coin.scrollCoin = Shown(Scroller(root));
	}

	static void BuildShare(Transform parent)
	{
		var share = Add<ShareController>(Ui("Share", parent));
		share.window = Ui("ShareWindow", share.transform, false);
		Transform w = share.window.transform;
		share.img = Img("imgShare", w);
		Btn("btnPostFacebook", w, share.ShareFB);
		Btn("btnPostTwitter", w, share.ShareTwitter);
		Btn("btnPostInstagram", w, share.ShareInsta);
		Btn("btnCloseShare", w, share.Hide);
	}

	/// <summary>
	/// The platform's messages: a line with its text; a tap on the line closes it.
	/// </summary>
	static void BuildNotification(Transform parent)
	{
		GameObject root = Ui("Notification", parent);
		var notification = Add<UI_Notification>(root);
		notification.btnCloseNotif = Btn("btnCloseNotif", root.transform);
		notification.btnCloseNotif.interactable = false;
		notification.notifLine = NotifLine(root, notification.btnCloseNotif.image, Label("txtNotif", root.transform));
	}

	/// <summary>
	/// The debug views the splash's debug settings turn on: cheat panel, frame rate, the ads test panel (the analytics
	/// window is the splash scene's).
	/// </summary>
	static void BuildDebugPanels(Transform parent)
	{
		GameObject cheatRoot = Ui("Cheat", parent);
		var cheat = Add<FC_Cheat>(cheatRoot);
		Transform panel = Ui("CheatPanel", cheatRoot.transform).transform;
		cheat.CheatButtons = new[] { Btn("btnCheatCoordinate", panel), Btn("btnCheatCoins", panel), Btn("btnCheatWasted", panel) };
		cheat.txtCheatLog = Label("txtCheatLog", panel, "", false);
		cheat.txtDebugCarHealth = Label("txtCarHealth", panel);
		cheat.CheatView = Scaler(panel.gameObject);

		var frame = Add<FC_DebugFrame>(Ui("DebugFrame", parent));
		frame.FrameDebugger = Label("txtFrameRate", frame.transform, "FPS", false).gameObject;

		var ads = Add<PlatformAdsTesting>(Ui("AdsTesting", parent));
		ads.toggleButton = Btn("btnAdsTest", ads.transform, ads.ToogleAds).gameObject;
		ads.window = Ui("AdsTestWindow", ads.transform, false);
		Transform w = ads.window.transform;
		ads.Interstitial = Label("txtInterstitial", w, "None");
		ads.Video = Label("txtVideo", w, "None");
		ads.RewardVid = Label("txtRewardedVideo", w, "None");
		ads.Banner = Label("txtBanner", w, "None");
		Btn("btnCacheInterstitial", w, ads.CacheIntestitial);
		Btn("btnShowInterstitial", w, ads.ShowInterstitial);
		Btn("btnCacheVideo", w, ads.CacheVid);
		Btn("btnShowVideo", w, ads.ShowVid);
		Btn("btnCacheRewardedVideo", w, ads.CacheRewVid);
		Btn("btnShowRewardedVideo", w, ads.ShowRewVid);
		Btn("btnCacheBanner", w, ads.CacheBanner);
		Btn("btnShowBanner", w, ads.ShowBanner);
		Btn("btnDestroyBanner", w, ads.DestroyBanner);
	}
}
