using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The news window: at the main scene's start it shows the platform's first news mail, its image
/// loaded from image_url and a tap on it opening open_url.
/// </summary>
public class UI_Animator_News : MonoBehaviour
{
	public UI_FadeAndScalle scaler_news;
	public D_ImageLoader imageLoader;

	bool isWindowShow;

	void OnEnable()
	{
		FC_Event.OnHandleUI_News_HideE += HideWindow;
	}

	void OnDisable()
	{
		FC_Event.OnHandleUI_News_HideE -= HideWindow;
	}

	void Start()
	{
		List<NewsItem> news = PlatformController.newsMail;
		if (news.Count > 0)
			ShowWindow(news[0]);
	}

	public void ShowWindow(NewsItem item)
	{
		if (isWindowShow)
			return;

		isWindowShow = true;

		FC_Event.OnToogleBackKey(false);
		FC_Event.OnUpdateCurrentView(Views.VIEW_NEWS);

		// The loader's object must be active before LoadUrl, or the url is only stored.
		scaler_news.ShowThis();
		imageLoader.LoadUrl(item.image_url);
		imageLoader.SetButton(() => Application.OpenURL(item.open_url));

		FC_Event.OnToogleBackKey(true);
	}

	public void HideWindow()
	{
		if (!isWindowShow)
			return;

		isWindowShow = false;

		FC_Event.OnToogleBackKey(false);
		FC_Event.OnUpdateCurrentView(Views.VIEW_MAIN_GAME);
		scaler_news.HideThis();

		FC_Event.OnToogleBackKey(true);
	}
}
