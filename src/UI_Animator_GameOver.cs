/*
 * Shows and hides the game-over result screen in response to FC_Event events, which are subscribed
 * only while the component is enabled. ShowWindow builds one DOTween sequence: it fades in a
 * backdrop and shows a death notice, and at about 2 s it fills in the scores and the gacha and
 * free-money lines, then staggers the panels in. HideWindow kills that sequence and staggers the
 * panels back out, deactivating objects at the end. The screen also offers sharing, gacha,
 * reward-video coins, free money and platform login or reward buttons.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using KadoSaku.Api;

public class UI_Animator_GameOver : MonoBehaviour {

    private const string gachaMoreToGo = " more to go";
    private const string gachaNewCar = "get new car";
    private const string adsFreeCoins = "get free coins";
    private const string adsFreeMoney = "free money";
    private const string adsYouGot = "you got ";

	/// <summary>
	/// Set on show and cleared only in DeactivateAllObject, so a show requested while a hide is
	/// still animating is ignored.
	/// </summary>
	public bool isGameOverShowed;

    public Image GameOverFader;
    public Image iconNotifAchievement;
    public RawImage ssImg;
    public UI_NotifLine notifLine;

    public UI_ScrollerRect currentScore;
    public UI_ScrollerRect lineGacha;
    public UI_ScrollerRect lineAds;
	public UI_ScrollerRect lineKadosaku;
    public UI_ScallerRect topScore;
	public UI_FadeAndScalle ss_fader;
    public UI_FadeAndScalle buttons_fader;
	public UI_FadeAndScalle buttons_share;

    public Button btnShare;
    public Button btnLogin;
    public Button btnReward;
	public Button shareFB;
	public Button shareTwitter;
	public Button shareInsta;

    public GameObject btnGoToGacha;
    public GameObject btnGoToAds;
    public GameObject btnFreeMoney;
	public GameObject kadosakuLogin;
	public GameObject kadosakuReward;
	public Text txtCurrentScore;
    public Text txtTopScore;
    public Text gachaText;
    public Text adsText;

	public KadoSakuResultUI kadosakuUI;

    public float animTime;

    private Sequence showingLine;
	private Sequence hideLine;    

    void Start()
    {
		isGameOverShowed = false;
      	btnShare.onClick.AddListener(_OnShareBtn);
		btnLogin.onClick.AddListener(Login);
		btnReward.onClick.AddListener(Reward);
		// These buttons are found through GetComponent, so each GameObject must carry a Button or
		// Start throws.
		btnGoToGacha.GetComponent<Button>().onClick.AddListener(GoToGacha);
		btnGoToAds.GetComponent<Button>().onClick.AddListener(WatchVideoForCoins);
		btnFreeMoney.GetComponent<Button>().onClick.AddListener(ClaimFreeMoney);

		shareFB.onClick.AddListener(delegate
		{
			ShareController.Instance.ShareFB();
		});

		shareTwitter.onClick.AddListener(delegate
		{
			ShareController.Instance.ShareTwitter();
		});

		shareInsta.onClick.AddListener(delegate
		{
			ShareController.Instance.ShareInsta();
		});
    }

    void _OnShareBtn()
	{
		// Toggles the share panel; the share source is recorded only when the panel opens.
		if (buttons_share.isWindowShowed)
		{
			buttons_share.HideThis();
		}
		else
		{
			buttons_share.ShowThis();
			ShareController.Instance.SetCurrentShareState = SHARE_FROM.RESULT;
		}
	}

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled screen from reacting to
    /// game-over, money or achievement events.
    /// </summary>
    void OnEnable()
    {
		FC_Event.OnHandleUI_GameOver_ShowE += ShowWindow;
		FC_Event.OnHandleUI_GameOver_HideE += HideWindow;
		FC_Event.OnGetMoneyE += GetFreeMoney;
		FC_Event.OnHideAchievementE += UpdateKadoSakuUI;
    }

    void OnDisable()
    {
		FC_Event.OnHandleUI_GameOver_ShowE -= ShowWindow;
		FC_Event.OnHandleUI_GameOver_HideE -= HideWindow;
		FC_Event.OnGetMoneyE -= GetFreeMoney;
		FC_Event.OnHideAchievementE -= UpdateKadoSakuUI;
    }

	public void ShowWindow(DEATH_TYPE death_type)
    {
		// Returns early when the screen is already shown, so repeated game-over events start only
		// one sequence.
		if (isGameOverShowed) return;
		if (FC_AchievementController.Instance.isHaveAnyCompleteAchievement())
		{
			iconNotifAchievement.gameObject.SetActive(true);
		}
		else
		{
			iconNotifAchievement.gameObject.SetActive(false);
		}
		UpdateKadoSakuUI();
		FC_AudioController.Instance.OnGameOver(death_type);
		isGameOverShowed = true;
		FC_Event.OnUpdateCurrentView(Views.VIEW_RESULT);
		// The share panel starts hidden without animation, whatever state it was left in.
		buttons_share.InstantHide ();
        if (hideLine != null && hideLine.IsActive())
            hideLine.Kill();
        showingLine = DOTween.Sequence();
        ssImg.texture = ScreenShotSystem.instance.GetGameScreenShot();
		// The fader and the score text are activated at 0.2 s, after the fade to alpha 0.2 has
		// begun at 0.
		showingLine.InsertCallback(0.2f, ActivateAllObject);
        showingLine.Insert(0, GameOverFader.DOFade(0.2f, animTime));
		showingLine.InsertCallback(0, delegate {
			notifLine.ShowThis(death_type.ToString());
		});
		// Later steps are keyed to this offset: the panels show between 2.3 s and 2.5 s, for
		// example lineAds at 2.35 s and ss_fader at 2.5 s.
		float time = 2.0f;
       	// Data is filled in at 2.0 s, 0.3 s before the panels that display it start to show.
       	showingLine.InsertCallback(time, UpdateData);
       	showingLine.InsertCallback(time, SetupFreeMoney);
		showingLine.InsertCallback(time, delegate {
			notifLine.HideThis();
		});
		showingLine.InsertCallback(time + 0.3f, delegate {
			currentScore.ShowThis();
		});
		showingLine.InsertCallback(time + 0.3f, delegate {
			UI_Coin.Instance.ShowThis();
		});
		showingLine.InsertCallback(time + 0.3f, delegate {
        	topScore.ShowThis();
		});
		showingLine.InsertCallback(time + 0.3f, delegate {
        	lineGacha.ShowThis();
        });
        showingLine.InsertCallback(time + 0.35f, delegate {
			lineAds.ShowThis();
        });
        showingLine.InsertCallback(time + 0.4f, delegate {
			lineKadosaku.ShowThis();
        });
		showingLine.InsertCallback(time + 0.3f, delegate {
        	buttons_fader.ShowThis();
		});
		showingLine.InsertCallback(time + 0.5f, delegate {
        	ss_fader.ShowThis();
		});
		showingLine.InsertCallback(time + 0.3f, delegate {
			FC_Event.OnShowAds();
		});
		PlatformController.instance.TriggerScorePoin(PlayerProgress.Instance.LastScore);
    }

	public void HideWindow()
    {
        // Killing the show sequence also cancels its pending callbacks, so a hide before 2.3 s
        // stops panels from appearing later.
        if (showingLine != null && showingLine.IsActive())
            showingLine.Kill();
        hideLine = DOTween.Sequence();
        hideLine.Insert(0, GameOverFader.DOFade(0f, animTime));

        hideLine.InsertCallback(0f, delegate {
			currentScore.HideThis();
        });
		hideLine.InsertCallback(0f, delegate {
			UI_Coin.Instance.HideThis();
		});
		hideLine.InsertCallback(0.1f, delegate {
        	topScore.HideThis();
		});
		hideLine.InsertCallback(0.1f, delegate {
        	lineGacha.HideThis();
    	});
		hideLine.InsertCallback(0.15f, delegate {
			lineAds.HideThis();
		});
		hideLine.InsertCallback(0.2f, delegate {
			lineKadosaku.HideThis();
		});
		hideLine.InsertCallback(0.1f, delegate {
        	buttons_fader.HideThis();
		});
		hideLine.InsertCallback(0.1f, delegate {
			buttons_share.HideThis();
		});
		hideLine.InsertCallback(0.2f, delegate {
        	ss_fader.HideThis();
		});
        // The sequence lasts as long as its longest part: the fade over animTime or the 0.2 s
        // callbacks. With animTime 0.5, deactivation runs at 0.5 s; with animTime 0.1, it runs at
        // 0.2 s.
        hideLine.OnComplete(DeactivateAllObject);
    }

    void ActivateAllObject()
    {
        bool isActive = true;
        GameOverFader.gameObject.SetActive(isActive);
        txtCurrentScore.gameObject.SetActive(isActive);
    }

    void DeactivateAllObject()
    {
        bool isActive = false;
		isGameOverShowed = false;
        GameOverFader.gameObject.SetActive(isActive);
        txtCurrentScore.gameObject.SetActive(isActive);
    }

    void UpdateData()
    {
        SetupGachaMenu();
        // Format D3 pads to three digits, so 7 shows as 007 and 1234 stays 1234.
        txtCurrentScore.text = PlayerProgress.Instance.LastScore.ToString("D3");
        txtTopScore.text = PlayerProgress.Instance.progressData.HighScore.ToString("D3");
    }

	void UpdateKadoSakuUI()
	{
		// Logged-in players see the reward button and have their points fetched; other players see
		// the login button.
		if (PlatformController.isLogin)
		{
			kadosakuUI.GetPoin();
			kadosakuReward.SetActive(true);
			kadosakuLogin.SetActive(false);
		}
		else
		{
			kadosakuReward.SetActive(false);
			kadosakuLogin.SetActive(true);
		}
	}
    void SetupGachaMenu()
    {
        // When the player is short of money, the label shows the amount missing: a price of 100
        // with 60 held gives "40 more to go".
        bool canBuy = PlayerProgress.Instance.IsCanBuyGacha;
        btnGoToGacha.SetActive(canBuy);
        if (!canBuy)
        {
            int needed = GameParam.GachaPrice - PlayerProgress.Instance.GetCurrentMoney;
            gachaText.alignment = TextAnchor.MiddleCenter;
            gachaText.text = needed.ToString() + gachaMoreToGo;
        }
        else
        {
            gachaText.alignment = TextAnchor.MiddleLeft;
            gachaText.text = gachaNewCar;
        }
    }

    void SetupFreeMoney()
    {
        PlayerProgress.Instance.SetRewardTime(false);
		bool isReady = PlayerProgress.Instance.isFreeMoneyReady;
		bool vidAdsReady = PlatformController.isVidAdsReady;
		// There are three cases. If free money is ready, the claim button shows. Otherwise, if a
		// video ad is ready, the watch button shows. If neither is ready, no button is switched
		// here and a countdown text is shown.
		if (isReady || vidAdsReady)
        {
            adsText.alignment = TextAnchor.MiddleLeft;
			if (isReady)
			{
				adsText.text = adsFreeMoney;
			}
			else
			{
				adsText.text = adsFreeCoins;
			}
			btnGoToAds.SetActive(!isReady);
            btnFreeMoney.SetActive(isReady);
        }
        else
        {
            adsText.alignment = TextAnchor.MiddleCenter;
            adsText.text = PlayerProgress.Instance.getTimeLeft + " left for free cash";
        }
    }

    /// <summary>
    /// Runs for every FC_Event.OnGetMoney while the component is enabled, from both the video
    /// reward and the free-money claim. It hides both ad buttons so the reward cannot be claimed
    /// again from this screen, adds the coins and rechecks whether gacha is now affordable.
    /// </summary>
    void GetFreeMoney(int ammount)
    {
        DisableLineAdsBtn();
        PlayerProgress.Instance.AddMoney(ammount);
        adsText.alignment = TextAnchor.MiddleCenter;
        adsText.text = adsYouGot + ammount.ToString() + " coins";
        SetupGachaMenu();
    }

    void GoToGacha()
    {
        FC_AnalyticController.Instance.OnButtonPressed(BUTTON_NAME.btnGotToGacha);
        FC_SceneManager.Instance.GoToScene(Views.VIEW_GACHA);
    }

    /// <summary>
    /// The coins are paid when the video closes (PlatformController.GetRewards).
    /// </summary>
    void WatchVideoForCoins()
    {
        FC_Event.OnShowRewardAds(delegate
        {
            int coins = PlayerProgress.Instance.GetRewardCoins;
            FC_Event.OnGetMoney(coins);
            FC_AnalyticController.Instance.OnAnalytic_T05(FC_AnalyticController.TRANSACTION_STATE_EARN, coins, FC_AnalyticController.TRANSACTION_TRANSFER_AT_VIDEO_ADS);
            FC_AnalyticController.Instance.OnAnalytic_T10(FC_AnalyticController.VIDEO_SHOWN_AT_FREE_COINS);
        });
    }

    /// <summary>
    /// Unlike the video path, the coins are granted immediately, and ResetFreeMoney is called after
    /// the grant.
    /// </summary>
    void ClaimFreeMoney()
    {
        int coins = PlayerProgress.Instance.GetRewardCoins;
        FC_Event.OnGetMoney(coins);
        FC_AnalyticController.Instance.OnAnalytic_T05(FC_AnalyticController.TRANSACTION_STATE_EARN, coins, FC_AnalyticController.TRANSACTION_TRANSFER_AT_FREE_COIN);
        PlayerProgress.Instance.ResetFreeMoney();
    }

    void DisableLineAdsBtn()
    {
        btnGoToAds.SetActive(false);
        btnFreeMoney.SetActive(false);
    }

	void Login()
	{
		FC_AnalyticController.Instance.OnAnalytic_T06("result_login");
		// LoginSuccess is passed as the callback and repeats the logged-in branch of
		// UpdateKadoSakuUI.
		PlatformController.ShowLogin(LoginSuccess);
	}

	void LoginSuccess()
	{
		kadosakuUI.GetPoin();
		kadosakuReward.SetActive(true);
		kadosakuLogin.SetActive(false);
	}

	void Reward()
	{
		FC_Event.OnShowTorroRix();
		FC_AnalyticController.Instance.OnAnalytic_T06("result_login");
	}
}
