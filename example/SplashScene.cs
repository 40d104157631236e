// Build index 0: the disclaimer (or the debug settings window), the splash, the platform init and the managers that
// live for the whole run.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildSplashScene(bool debug)
	{
		// The managers are kept across scene loads, as the splash scene's persistent root.
		GameObject managers = Obj("Managers", null);
		Object.DontDestroyOnLoad(managers);
		var progress = Add<PlayerProgress>(managers);
		progress.json_Debug_AvaialbleCar = Data("cars_release.json");
		progress.json_Debug_ALLCar = Data("cars.json");
		Add<FC_AnalyticController>(managers);
		Add<FC_AudioController>(managers);
		Add<PlatformController>(managers);
		Add<LocalNotification>(managers);

		// The analytics debug window lives for the whole run too: T01 reaches it before the main scene opens.
		var analytic = Add<UI_AnalyticDebugWindow>(Ui("AnalyticDebug", null));
		Object.DontDestroyOnLoad(analytic.gameObject);
		analytic.debugWindow = Ui("AnalyticDebugWindow", analytic.transform, false);
		analytic.txtAnalytic = Label("txtAnalytic", analytic.debugWindow.transform);

		Transform splashCanvas = Ui("SplashCanvas", null).transform;
		Add<FC_SceneManager>(splashCanvas.gameObject);
		BuildScreenTransition(splashCanvas);

		var splash = Add<SplashAnimator>(splashCanvas.gameObject);
		splash.showDebugSettings = debug;
		splash.initPlatform = Add<InitData>(splashCanvas.gameObject);
		splash.splash1 = ImageFader(Ui("imgSplash", splashCanvas));

		GameObject disclaimer = Ui("Disclaimer", splashCanvas);
		splash.animator_disclaimer = CanvasFader(disclaimer);
		Label("txtDisclaimer", disclaimer.transform, "This game is a work of fiction. Drive safely in real life.");
		splash.btnDisclaimer = Btn("btnAgree", disclaimer.transform);

		GameObject debugWindow = Ui("DebugSettings", splashCanvas);
		splash.animator_debugWindow = FadeScale(debugWindow);
		var settings = Add<DebugSettings>(debugWindow);
		splash.debugSetting = settings;
		settings.sprActive = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		settings.sprInactive = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		settings.btnDebug_FPS = Btn("btnDebugFPS", debugWindow.transform);
		settings.btnDebug_Analytic = Btn("btnDebugAnalytic", debugWindow.transform);
		settings.btnDebug_Cheat = Btn("btnDebugCheat", debugWindow.transform);
		settings.btnDebug_Ads = Btn("btnDebugAds", debugWindow.transform);
		splash.btnPlayGame = Btn("btnPlay", debugWindow.transform);
	}

	/// <summary>
	/// The screen transition: four colour panels and the loader with its info line.
	/// </summary>
	static void BuildScreenTransition(Transform parent)
	{
		GameObject root = Ui("ScreenTransition", parent);
		var transition = Add<UI_Animator_ScreenTransition>(root);
		transition.colorList = new Image[4];
		for (int i = 0; i < transition.colorList.Length; i++)
		{
			transition.colorList[i] = Img("imgTransition" + i, root.transform, false);
		}
		GameObject loader = Ui("Loader", root.transform);
		transition.mLoader = CanvasFader(loader);
		transition.txtInfo = Label("txtLoadingInfo", loader.transform);
	}
}
