/*
 * Toggles four debug flags held on the PlayerDebugMode singleton from four buttons, and shows each
 * flag's state as an active or inactive sprite on its button. Each click handler flips one flag
 * and then calls UpdateView, which repaints all four buttons and raises FC_Event.OnSetUpDebugView
 * so that other listeners can react.
 */
using UnityEngine;
using KadoSaku.Api;
using UnityEngine.UI;

public class DebugSettings : MonoBehaviour {

	public Button btnDebug_FPS;
	public Button btnDebug_Analytic;
	public Button btnDebug_Cheat;
	public Button btnDebug_Ads;

	public Sprite sprActive;
	public Sprite sprInactive;

	void Start()
	{
		btnDebug_FPS.onClick.AddListener(OnButton_FPS);
		btnDebug_Analytic.onClick.AddListener(OnButton_Analytic);
		btnDebug_Cheat.onClick.AddListener(OnButton_Cheat);
		btnDebug_Ads.onClick.AddListener(OnButton_Ads);
	}

	void OnButton_FPS()
	{
		PlayerDebugMode.Instance.isDebugFrameRate = !PlayerDebugMode.Instance.isDebugFrameRate;
		UpdateView();
	}

	void OnButton_Analytic()
	{
		PlayerDebugMode.Instance.isDebugAnalytic = !PlayerDebugMode.Instance.isDebugAnalytic;
		UpdateView();
	}

	void OnButton_Cheat()
	{
		PlayerDebugMode.Instance.isCheatEnabled = !PlayerDebugMode.Instance.isCheatEnabled;
		UpdateView();
	}

	void OnButton_Ads()
	{
		PlayerDebugMode.Instance.isAdsControllerEnabled = !PlayerDebugMode.Instance.isAdsControllerEnabled;
		UpdateView();
	}


	/// <summary>
	/// It reads the current flags rather than tracking clicks, so it can also be called from
	/// outside, as SplashAnimator does, to match the sprites to flags that were set elsewhere.
	/// </summary>
	public void UpdateView()
	{
		if (PlayerDebugMode.Instance.isDebugFrameRate)
			btnDebug_FPS.image.sprite = sprActive;
		else
			btnDebug_FPS.image.sprite = sprInactive;
		if (PlayerDebugMode.Instance.isDebugAnalytic)
			btnDebug_Analytic.image.sprite = sprActive;
		else
			btnDebug_Analytic.image.sprite = sprInactive;
		if (PlayerDebugMode.Instance.isCheatEnabled)
			btnDebug_Cheat.image.sprite = sprActive;
		else
			btnDebug_Cheat.image.sprite = sprInactive;
		if (PlayerDebugMode.Instance.isAdsControllerEnabled)
			btnDebug_Ads.image.sprite = sprActive;
		else
			btnDebug_Ads.image.sprite = sprInactive;
		FC_Event.OnSetUpDebugView();
	}
}
