/*
 * Runs the startup flow. Either a debug settings window or a disclaimer is shown first, and
 * pressing its button plays a timed splash. The splash ends by initializing the platform, loading
 * player progress and switching to the game scene. isAnimating_Splash is true while the splash
 * plays. WaitAndRedirectToMainScene polls it together with isInitializing_Platform before it
 * changes scene.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Fentaza.Core;
using UnityEngine.UI;

public class SplashAnimator : MonoBehaviour {

	public bool showDebugSettings;

    public UI_ImageFader splash1;
	public UI_CanvasFader animator_disclaimer;
	public UI_FadeAndScalle animator_debugWindow;
	public DebugSettings debugSetting;
	public InitData initPlatform;
	public Button btnPlayGame;
	public Button btnDisclaimer;

	private Sequence splashSeq;
	public float outTime;
	public bool doInitTTCore;
	bool isInitializing_Platform;
	public bool isAnimating_Splash;

	public void Start()
	{
		// The inspector flag chooses the first window: the debug window, whose play button starts
		// the splash, or the disclaimer, whose agree button does.
		if (showDebugSettings)
		{
			animator_debugWindow.ShowThis();
			debugSetting.UpdateView();
		}
		else
		{
			ShowDisclaimerWindow();
		}
		btnPlayGame.onClick.AddListener(OnButton_Play);
		btnDisclaimer.onClick.AddListener(OnAgreeDisclaimer);
	}

	private void OnButton_Play()
	{
		animator_debugWindow.HideThis();
		AnimateSplash();
	}

	private void OnAgreeDisclaimer()
	{
		animator_disclaimer.HideThis ();
		AnimateSplash ();
	}

	private void ShowDisclaimerWindow()
	{
		animator_disclaimer.ShowThis ();
	}

    private void AnimateSplash()
    {
        if (splashSeq != null && splashSeq.IsActive())
            splashSeq.Kill();
		isAnimating_Splash = true;
        splashSeq = DOTween.Sequence();
		// Timeline: the splash is shown at 0 s, the sound plays at 0.1 s, the splash is hidden at
		// 2.0 s and completion runs at 2.5 s.
		splashSeq.InsertCallback(0, delegate {
            splash1.ShowThis();
		});
        splashSeq.InsertCallback(0.1f, PlaySplashSound);
		splashSeq.InsertCallback(2.0f, delegate {
            splash1.HideThis();
		});
		splashSeq.InsertCallback(2.5f, OnAnimateSplashComplete);

    }

    private void PlaySplashSound()
    {
        FC_AudioController.Instance.PlaySplashSound();
    }

    private void OnAnimateSplashComplete()
    {
        FC_Event.OnHandleUI_ScreenTransition_Show();
		isAnimating_Splash = false;
		// Progress is loaded and isTTCoreInit is set only inside the callback, once StartInit
		// reports back, and before the analytics call and the scene change.
		initPlatform.StartInit(delegate {
			PlayerProgress.Instance.LoadData();
			PlayerProgress.Instance.isTTCoreInit = true;
			FC_AnalyticController.Instance.OnAnalytic_T01 ();
			FC_SceneManager.Instance.GoToGameScene ();
		});
    }

	private void InitFramework()
	{
		DebugLog("TTCore Init");

		isInitializing_Platform = true;
		TTCore.Init((result, ex) =>
			{
				if (ex != null)
				{
					DebugLog("KS Fail " + ex.Message);
				}

				DebugLog("result " + result);
				PlayerProgress.Instance.isTTCoreInit = true;
				FC_AnalyticController.Instance.OnAnalytic_T01 ();
			});
	}

	private void GetAnnouncement()
	{
		DebugLog("Get Announcement");
		KadoSaku.Api.KS.Mail.CheckAnnouncements(mailResult =>
			{
				if (mailResult.Error != null)
				{
					DebugLog("OnMailReceived Error Code:" + mailResult.Error.Code + " Msg:" + mailResult.Error.Message);
				}
				else
				{
					for (int i = 0; i < mailResult.Mails.Count; i++)
					{
						DebugLog(mailResult.Mails[i].CustomData);
					}
				}
				DebugLog("finish announcement");
				isInitializing_Platform = false;
			});
	}

	private IEnumerator WaitAndRedirectToMainScene()
	{
		// Both flags are checked every 0.1 s, so the scene changes at most about 0.1 s after the
		// last of them clears.
		while(isInitializing_Platform==true || isAnimating_Splash==true)
		{
			yield return new WaitForSeconds(0.1f);	
		}
		FC_SceneManager.Instance.GoToGameScene();
	}

	private void DebugLog(string msg)
	{
		Debug.Log("<color=yellow>SplashAnimator, </color>" + msg);
	}
}
