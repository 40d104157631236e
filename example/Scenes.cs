// The scenes as the scene files would hold them, built in code: registration, resources and the small builders
// that repeat. The splash scene is in SplashScene.cs, the main scene in the MainScene*.cs files.
using System;
using System.IO;
using KadoSaku.Api;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	public const string Splash = "00_SplashScreen";
	public const string Main = "01_MainGame";

	/// <summary>
	/// Registers both scenes and the resources; with debug the splash opens the debug settings window.
	/// </summary>
	public static void Register(bool debug)
	{
		UnityHost.RegisterScene(Splash, () => BuildSplashScene(debug));
		UnityHost.RegisterScene(Main, BuildMainScene);
		RegisterResources();

		// What the stand-in KadoSaku server holds: the first-login achievement and the score tiers.
		KSServer.AddAchievement("57428d1b7273f0e568f56b99", "first_login", 50);
		KSServer.AddAchievement("574289897273f0e568f56b8d", "score_10", 10);
		KSServer.AddAchievement("57428adb7273f0e568f56b90", "score_25", 25);
		KSServer.AddAchievement("57428bb57273f0e568f56b93", "score_50", 50);
		KSServer.AddAchievement("57428cbf7273f0e568f56b96", "score_100", 100);
	}

	/// <summary>
	/// Puts one "news" mail on the stand-in KadoSaku server: its image the file of this name beside the program (a blank
	/// placeholder, news.png), its link a placeholder.
	/// </summary>
	public static void AddNews(string image = "news.png")
	{
		var news = new NewsItem { news_id = "news_1", open_url = "https://example.com/news" };
		news.image_url = new Uri(Path.Combine(AppContext.BaseDirectory, image)).AbsoluteUri;
		KSServer.AddMail("news", JsonConvert.SerializeObject(news));
	}

	#region Builders
	/// <summary>
	/// A TextAsset read from the game's data folder (src/Data, copied beside the program).
	/// </summary>
	public static TextAsset Data(string file)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));
	}

	public static GameObject Obj(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// A UI object: a GameObject with a RectTransform.
	/// </summary>
	public static GameObject Ui(string name, Transform parent, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.AddComponent<RectTransform>();
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static Text Label(string name, Transform parent, string text = "", bool active = true)
	{
		var label = Add<Text>(Ui(name, parent, active));
		label.text = text;
		return label;
	}

	public static Image Img(string name, Transform parent, bool active = true)
	{
		return Add<Image>(Ui(name, parent, active));
	}

	/// <summary>
	/// A Button on an Image; onClick is what the scene wires to a public method.
	/// </summary>
	public static Button Btn(string name, Transform parent, UnityAction onClick = null, bool active = true)
	{
		var button = Add<Button>(Img(name, parent, active).gameObject);
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// Slides the object itself between hidePost and showPost; starts hidden.
	/// </summary>
	public static UI_ScrollerRect Scroller(GameObject go)
	{
		var scroller = Add<UI_ScrollerRect>(go);
		scroller.rect_to_scroll = (RectTransform)go.transform;
		scroller.showPost = Vector2.zero;
		scroller.hidePost = new Vector2(0f, -400f);
		scroller.rect_to_scroll.anchoredPosition = scroller.hidePost;
		go.SetActive(false);
		return scroller;
	}

	/// <summary>
	/// Scales the object itself between 0 and 1; starts hidden.
	/// </summary>
	public static UI_ScallerRect Scaler(GameObject go)
	{
		var scaler = Add<UI_ScallerRect>(go);
		scaler.rect_to_scroll = (RectTransform)go.transform;
		go.transform.localScale = Vector3.zero;
		go.SetActive(false);
		return scaler;
	}

	/// <summary>
	/// Fades and scales the object itself through its CanvasGroup; starts hidden.
	/// </summary>
	public static UI_FadeAndScalle FadeScale(GameObject go)
	{
		var fader = Add<UI_FadeAndScalle>(go);
		fader.canvasToFade = Add<CanvasGroup>(go);
		go.SetActive(false);
		return fader;
	}

	/// <summary>
	/// Fades the object itself through its CanvasGroup; starts hidden.
	/// </summary>
	public static UI_CanvasFader CanvasFader(GameObject go)
	{
		var fader = Add<UI_CanvasFader>(go);
		fader.canvasToFade = Add<CanvasGroup>(go);
		fader.canvasToFade.alpha = 0f;
		go.SetActive(false);
		return fader;
	}

	/// <summary>
	/// Fades the Image on the object itself; starts hidden.
	/// </summary>
	public static UI_ImageFader ImageFader(GameObject go)
	{
		var fader = Add<UI_ImageFader>(go);
		fader.imageToFade = go.GetComponent<Image>() ?? Add<Image>(go);
		fader.hideAlpha = 0f;
		fader.showAlpha = 1f;
		fader.animTime = 0.2f;
		go.SetActive(false);
		return fader;
	}
	#endregion
}
