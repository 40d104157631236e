/*
 * Records player activity and sends it as custom events through TTAnalytics, keeping lifetime
 * counters in an AnalyticSaveData object that is stored as JSON in ObscuredPrefs. Start loads or
 * creates that data and, when saved data exists, brings the day counters up to date through
 * ConsecutiveDayCount. Game code calls the public OnAnalytic_T methods and OnButtonPressed, while
 * game start and main menu display arrive through FC_Event subscriptions made in OnEnable. Each
 * sent event takes a fresh number from EventCounter, so events within one launch are numbered 1,
 * 2, 3 in the order they are sent. When a UI_AnalyticDebugWindow exists, each sent event is also
 * shown there as text.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Fentaza.Analytics;
using UnityEngine;

public class FC_AnalyticController : MonoBehaviour
{
    public const string VIDEO_SHOWN_AT_FREE_COINS = "freeCoins";
    /// <summary>
    /// Also used as the event name in OnAnalytic_T12, so changing this value renames that event.
    /// </summary>
    public const string VIDEO_SHOWN_AT_RENTAL = "rental";
    public const string VIDEO_SHOWN_AT_GAMESESSIONS = "five_game_play_session";
    public const string VIDEO_STATE_REQUESTED = "requested";
    public const string VIDEO_STATE_COMPLETED = "completed";

    public const string TRANSACTION_STATE_EARN = "Earn";
    public const string TRANSACTION_STATE_SPEND = "Spend";

    public const string TRANSACTION_TRANSFER_AT_RESULT_SCREEN = "scorePage";
    /// <summary>
    /// Also used as the event name in OnAnalytic_T10, so changing this value renames that event.
    /// </summary>
    public const string TRANSACTION_TRANSFER_AT_VIDEO_ADS = "videoAds";
    /// <summary>
    /// Also used as the event name in OnAnalytic_T07, so changing this value renames that event.
    /// </summary>
    public const string TRANSACTION_TRANSFER_AT_GACHA_SCREEN = "gatcha";
    public const string TRANSACTION_TRANSFER_AT_FREE_COIN = "freeCoin";

    public const string KADOSAKU_SOURCE_MAIN_MENU = "kadoSaku";
    public const string KADOSAKU_SOURCE_FIRST_LOGIN = "achievement_login";
    public const string KADOSAKU_SOURCE_ACHIEVEMENT_CLAIM = "achievement_claim";
    public const string KADOSAKU_SOURCE_LEADERBOARD = "leaderboard";
    public const string KADOSAKU_SOURCE_RESULTSCREEN = "result_login";


    /// <summary>
    /// Assigned in Awake; if several controllers exist, this holds the last one to wake.
    /// </summary>
    public static FC_AnalyticController Instance;
    /// <summary>
    /// When ticked, Start replaces the saved analytics with a fresh AnalyticSaveData and saves it,
    /// so the load step that follows reads back the empty data.
    /// </summary>
    public bool isResetData;

    /// <summary>
    /// Holds the last JSON written for, or read into, analyticSaveData; SaveAnalyticData keeps the
    /// two in step.
    /// </summary>
    public string JSON_Analytic_SaveData;
    /// <summary>
    /// Lifetime counters that survive relaunches. A change reaches storage only when
    /// SaveAnalyticData runs next, either in the same method or at quit.
    /// </summary>
    public AnalyticSaveData analyticSaveData;

    #region Events_PerSession
    /// <summary>
    /// Per-launch counters kept only in memory, not in analyticSaveData, so they are not carried
    /// over to the next launch. BtnPressedPerSession_StartGame is the value reported as timesPlay.
    /// </summary>
    public int BtnPressedPerSession_StartGame;
    public int BtnPressedPerSession_Garrage;
    public int BtnPressedPerSession_RentCar;
    public int BtnPressedPerSession_Gacha;
    public int BtnPressedPerSession_PurchaseCar;
    public int BtnPressedPerSession_KadoSaku;

    public int OnReachViewPerSession_MainMenu;
    public int OnReachViewPerSession_ResultScreen;
    #endregion

    #region Event_Run
    /// <summary>
    /// Backing field for EventCounter. The debug messages read this field directly, so showing the
    /// number does not advance it.
    /// </summary>
    public int eventsCounter;
    /// <summary>
    /// Memory-only run counters. The currency, gacha, interstitial and video counters are bumped
    /// inside their OnAnalytic methods only after the isTTCoreInit check, so calls made before
    /// initialization are not counted. The share and rental counters are bumped by their own
    /// methods without that check.
    /// </summary>
    public int OnCurrencyChange_Counter;
    public int OnGetCarFromGacha_Counter;
    public int OnPurchaseComplete_Counter;
    public int OnInterstitialAds_Counter;
    public int OnVideoAds_Counter;
    public int OnShareSNS_Counter;
    public int OnRentCar_Counter;
    #endregion

    /// <summary>
    /// Controls only DebugLog output to the Unity console; the debug window still receives
    /// messages.
    /// </summary>
    public bool isShowDebug = true;
    /// <summary>
    /// OnAnalytic_T10 sets this to true after sending each video event.
    /// </summary>
    public bool isSkip = true;

    private void Awake()
    {
        // Awake runs before OnEnable and Start, so Instance is set before any subscription or
        // loading happens.
        Instance = this;
    }

    private void OnEnable()
    {
        // Subscribing here and removing the same handlers in OnDisable stops the static events
        // from calling this object while it is disabled or after it is destroyed.
        FC_Event.OnGameStartedE += OnGameStart;
        FC_Event.OnGameEndedE += OnGameEnd;
        FC_Event.OnHandleUI_MainMenu_ShowE += FC_Event_OnHandleUI_MainMenu_ShowE;
    }

    private void OnDisable()
    {
        FC_Event.OnGameStartedE -= OnGameStart;
        FC_Event.OnGameEndedE -= OnGameEnd;
        FC_Event.OnHandleUI_MainMenu_ShowE -= FC_Event_OnHandleUI_MainMenu_ShowE;
    }

    /// <summary>
    /// Counts main menu displays for this launch only; no event is sent.
    /// </summary>
    private void FC_Event_OnHandleUI_MainMenu_ShowE() => OnReachViewPerSession_MainMenu++;

    /// <summary>
    /// Each read increments the counter before returning it, so the first event of a launch gets 1.
    /// Reading it twice in one event would skip a number, so each event reads it exactly once.
    /// </summary>
    private int EventCounter
    {
        get
        {
            this.eventsCounter++;
            return this.eventsCounter;
        }
    }

    /// <summary>
    /// Like EventCounter, each read increments and then returns the saved count for today.
    /// OnAnalytic_T01 reads it once per app open, so after ConsecutiveDayCount resets it to 0, the
    /// first open of the day reports 1.
    /// </summary>
    private int CurrentPlayTimes
    {
        get
        {
            analyticSaveData.AnalyticSaveData_PlaySessionToday++;
            return analyticSaveData.AnalyticSaveData_PlaySessionToday;
        }
    }

    /// <summary>
    /// Runs once per launch after saved data is loaded. dayDiff counts calendar days in local time
    /// between the stored date and today. A stored date of yesterday gives 1: the streak grows and
    /// today's count restarts at 0, so the app-open event that follows counts this session as 1.
    /// Three days ago gives 3: both day totals grow by 3 and the streak resets to 0. The same day
    /// (0) or a clock moved back (negative) changes no counter, but the stored date is still set
    /// to today.
    /// </summary>
    private void ConsecutiveDayCount()
    {
        var lastSessionDate = DateTime.Parse(analyticSaveData.AnalyticSaveData_LastSessionDate);
        var today = DateTime.Now;
        // Date drops the current time of day, and the stored value is a midnight date, so the gap
        // is a whole number of days. Saved at midnight of one day and run late on the day after
        // next, this gives 2 no matter the hour.
        var dayDiff = (today.Date - lastSessionDate).Days;
        if (dayDiff > 0)
        {
            // KadoSakuViewedDays grows with calendar days passed, not with views; OnAnalytic_T06
            // sends it as dayCount.
            analyticSaveData.AnalyticSaveData_KadoSakuViewedDays += dayDiff;
            analyticSaveData.AnalyticSaveData_TotalDaySinceInstalled += dayDiff;
        }

        if (dayDiff == 1)
        {
            analyticSaveData.AnalyticSaveData_ConsecutiveDayCount += 1;
            analyticSaveData.AnalyticSaveData_PlaySessionToday = 0;
        }
        else if (dayDiff >= 2)
        {
            analyticSaveData.AnalyticSaveData_ConsecutiveDayCount = 0;
            analyticSaveData.AnalyticSaveData_PlaySessionToday = 0;
        }

        // Stored as the date's default string form, which DateTime.Parse reads back on the next
        // launch. Saving right away keeps the new date and counters even if the launch ends
        // without a clean quit.
        analyticSaveData.AnalyticSaveData_LastSessionDate = DateTime.Now.Date.ToString();
        SaveAnalyticData();
    }

    private void Start()
    {
        if (isResetData)
        {
            this.analyticSaveData = new AnalyticSaveData();
            SaveAnalyticData();
        }

        // When saved data exists, it is loaded and the day counters are advanced. A first launch
        // instead gets a new object and skips day processing.
        if (ObscuredPrefs.HasKey("JSON_Analytic_SaveData"))
        {
            this.JSON_Analytic_SaveData = ObscuredPrefs.GetString("JSON_Analytic_SaveData");
            // Replaces the whole object, so any values set earlier in Start are overwritten by
            // what was stored.
            this.analyticSaveData = JsonConvert.DeserializeObject<AnalyticSaveData>(JSON_Analytic_SaveData);

            ConsecutiveDayCount();
        }
        else
        {
            this.analyticSaveData = new AnalyticSaveData();
            SaveAnalyticData();
        }
    }

    private void SaveAnalyticData()
    {
        // Serializes the whole object on each save, and Save flushes the prefs to storage so the
        // data outlasts a crash as well as a normal quit.
        this.JSON_Analytic_SaveData = JsonConvert.SerializeObject(this.analyticSaveData);
        ObscuredPrefs.SetString("JSON_Analytic_SaveData", this.JSON_Analytic_SaveData);
        ObscuredPrefs.Save();
    }

    private void DebugLog(string msg)
    {
        if (isShowDebug) Debug.Log("<color=magenta>FC_AnalyticController, </color>" + msg);
    }

    /// <summary>
    /// Hour from 0 to 23 in UTC, independent of the device time zone.
    /// </summary>
    private int GetUTCHour()
    {
        return DateTime.UtcNow.Hour;
    }

    private int GetEpochTime()
    {
        // Seconds since the Unix epoch in UTC; one day after the epoch gives 86400. The int cast
        // drops fractional seconds.
        TimeSpan timeSpan = (DateTime.UtcNow - new DateTime(1970, 1, 1));

        return (int)timeSpan.TotalSeconds;
    }

    public void OnAnalytic_T01()
    {
        // Everything below, including the app-open counter, is skipped until PlayerProgress
        // reports the analytics core is initialized, so an app open before then is not counted.
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            DebugLog("OnAppsOpen");
            // Lifetime app-open count, which the car purchase, rental and achievement events send
            // as sessionCount.
            analyticSaveData.AnalyticSaveData_TotalAppSession++;

            string customEventName = "userIdentifier";
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("UTC", GetUTCHour());
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("consDayCount", analyticSaveData.AnalyticSaveData_ConsecutiveDayCount);
            // Both this property and CurrentPlayTimes increment on read, so the values added here
            // are the new counts. The debug text reads the underlying fields to show the same
            // numbers without advancing them.
            customEventParam.Add("eventCounter", EventCounter);
            customEventParam.Add("timesSessionsToday", CurrentPlayTimes);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);
            // Saves the app-open count and today's session count changed above.
            SaveAnalyticData();

            // Sending does not depend on the debug window; without one, the method returns after
            // the event has gone out.
            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format(
                "T01\nUTC: {0}\nlogTime  {1}\nconsDayCount: {2}\neventCounter: {3}\ntimesSessionsToday: {4}\n",
                GetUTCHour(), GetEpochTime(), analyticSaveData.AnalyticSaveData_ConsecutiveDayCount, eventsCounter,
                analyticSaveData.AnalyticSaveData_PlaySessionToday);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    public void OnAnalytic_T02(string button_name)
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            DebugLog("OnButtonPressed " + button_name);

            string customEventName = "clickLog";
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            // The caller's text is sent unchanged; OnButtonPressed passes the enum member name.
            customEventParam.Add("buttonName", button_name);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);

            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format("T02\nlogTime: {0}\neventCounter: {1}\nbuttonName: {2}", GetEpochTime(),
                eventsCounter, button_name);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    /// <summary>
    /// timesPlay is this launch's count of btnStartGame presses from OnButtonPressed, not the saved
    /// lifetime total.
    /// </summary>
    public void OnAnalytic_T03()
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            string customEventName = "startPlay";
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            // Read from PlayerProgress at send time, so it is the car selected when the event
            // fires.
            customEventParam.Add("carID", PlayerProgress.Instance.GetCurrentCarID());
            customEventParam.Add("timesPlay", BtnPressedPerSession_StartGame);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);

            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format("T03\nlogTime: {0}\neventCounter: {1}\ncarID: {2}\ntimesPlay: {3}", GetEpochTime(),
                eventsCounter, PlayerProgress.Instance.GetCurrentCarID(), BtnPressedPerSession_StartGame);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    /// <summary>
    /// Arguments are sent unchanged. timesPlay is the same per-launch btnStartGame count as in
    /// OnAnalytic_T03.
    /// </summary>
    public void OnAnalytic_T04(int score, int durationPlay, int coinsGained)
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            string customEventName = "endPlay";
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            customEventParam.Add("score", score);
            customEventParam.Add("durationPlay", durationPlay);
            customEventParam.Add("coinsGained", coinsGained);
            customEventParam.Add("carID", PlayerProgress.Instance.GetCurrentCarID());
            customEventParam.Add("timesPlay", BtnPressedPerSession_StartGame);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);

            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format("T04\nlogTime: {0}\neventCounter: {1}\nscore: {2}\ndurationPlay: {3}\ncoinsGained: {4}\ncarID: {5}\ntimesPlay: {6}",GetEpochTime(),eventsCounter,score,durationPlay,coinsGained,PlayerProgress.Instance.GetCurrentCarID(),BtnPressedPerSession_StartGame);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    public void OnAnalytic_T05(string transactionType, int amount, string transferAt)
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            
            DebugLog("OnAnalytic_T05 "+ amount);
            // Counted only when the event is actually sent; the count is not part of the event.
            OnCurrencyChange_Counter++;
            
            string customEventName = "coinsTransaction";
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            customEventParam.Add("transactionType", transactionType);
            customEventParam.Add("amount", amount);
            customEventParam.Add("transferAt", transferAt);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);

            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format(
                "T05\nlogTime: {0}\neventCounter: {1}\ntransactionType: {2}\namount: {3}\ntransferAt: {4}",
                GetEpochTime(), eventsCounter, transactionType, amount, transferAt);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    public void OnAnalytic_T06(string source)
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            DebugLog("OnAnalytic_T06 OnOpenPlatformView");
            // Incremented and saved before sending, so the first view ever reports sessionCount 1.
            analyticSaveData.AnalyticSaveData_KadoSakuViewedCount++;
            SaveAnalyticData();

            string customEventName = "ttPlatform";
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            customEventParam.Add("source", source);
            customEventParam.Add("sessionCount", analyticSaveData.AnalyticSaveData_KadoSakuViewedCount);
            // This is the calendar-day total that ConsecutiveDayCount keeps, not a count of days
            // that had a view.
            customEventParam.Add("dayCount", analyticSaveData.AnalyticSaveData_KadoSakuViewedDays);
            customEventParam.Add("playCount", analyticSaveData.AnalyticSaveData_TotalPlaySession);
            // Login state is read from PlatformController at send time; it is sent but not shown
            // in the debug text.
            customEventParam.Add("loginStats", PlatformController.isLogin);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);

            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format(
                "T06\nlogTime: {0}\neventCounter: {1}\nsource: {2}\nsessionCount: {3}\ndayCount: {4}\nplayCount: {5}",GetEpochTime(),eventsCounter,source,analyticSaveData.AnalyticSaveData_KadoSakuViewedCount,analyticSaveData.AnalyticSaveData_KadoSakuViewedDays,analyticSaveData.AnalyticSaveData_TotalPlaySession);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    public void OnAnalytic_T07()
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            DebugLog("OnGetNewCar");
            
            // Per-launch gacha count, sent as timesGatcha; the first car of a launch reports 1.
            OnGetCarFromGacha_Counter++;
            
            string customEventName = TRANSACTION_TRANSFER_AT_GACHA_SCREEN;
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            customEventParam.Add("carID", PlayerProgress.Instance.GetCurrentCarID());
            customEventParam.Add("timesGatcha", OnGetCarFromGacha_Counter);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);
            
            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format("T07\nlogTime: {0}\neventCounter: {1}\ncarID: {2}\ntimesGatcha: {3}",GetEpochTime(),eventsCounter,PlayerProgress.Instance.GetCurrentCarID(),OnGetCarFromGacha_Counter);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    public void OnAnalytic_T08(int carID)
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            string customEventName = "carIAP";
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            customEventParam.Add("carID", carID);
            // These three values are the lifetime app opens, calendar days counted since install,
            // and game starts from the saved data; this event only reads them.
            customEventParam.Add("sessionCount", analyticSaveData.AnalyticSaveData_TotalAppSession);
            customEventParam.Add("dayCount", analyticSaveData.AnalyticSaveData_TotalDaySinceInstalled);
            customEventParam.Add("playCount", analyticSaveData.AnalyticSaveData_TotalPlaySession);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);

            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format("T08\nlogTime: {0}\neventCounter: {1}\ncarID: {2}\nsessionCount: {3}\ndayCount: {4}\nplayCount: {5}",GetEpochTime(),eventsCounter,carID,analyticSaveData.AnalyticSaveData_TotalAppSession,analyticSaveData.AnalyticSaveData_TotalDaySinceInstalled,analyticSaveData.AnalyticSaveData_TotalPlaySession);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    public void OnAnalytic_T09()
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            DebugLog("OnShowInterstitialAds");
            
            OnInterstitialAds_Counter++;
            
            string customEventName = "interstitialAds";
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);

            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format("T09\nlogTime: {0}\neventCounter: {1}", GetEpochTime(), eventsCounter);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    public void OnAnalytic_T10(string shownAt)
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            DebugLog("OnShowVideoAds");
            
            OnVideoAds_Counter++;
            
            string customEventName = TRANSACTION_TRANSFER_AT_VIDEO_ADS;
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            customEventParam.Add("shownAt", shownAt);
            // Counts videos within this launch only, so the first video reports 1.
            customEventParam.Add("timesWatch", OnVideoAds_Counter);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);
            isSkip = true;

            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format("T10\nlogTime: {0}\neventCounter: {1}\nshownAt: {2}\ntimesWatch: {3}",GetEpochTime(),eventsCounter,shownAt,OnVideoAds_Counter);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    public void OnAnalytic_T11(string shareAt, string shareTo)
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            string customEventName = "sharing";
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            customEventParam.Add("shareAt", shareAt);
            customEventParam.Add("shareTo", shareTo);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);

            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format("T11\nlogTime: {0}\neventCounter: {1}\nshareAt: {2}\nshareTo: {3}", GetEpochTime(),
                eventsCounter, shareAt, shareTo);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    public void OnAnalytic_T12(int offeredCarID, bool isAccepted)
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            string customEventName = VIDEO_SHOWN_AT_RENTAL;
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            customEventParam.Add("carID", offeredCarID);
            // Both an accepted and a declined offer send the same event, told apart only by this
            // flag.
            customEventParam.Add("isAccepted", isAccepted);
            customEventParam.Add("sessionCount", analyticSaveData.AnalyticSaveData_TotalAppSession);
            customEventParam.Add("dayCount", analyticSaveData.AnalyticSaveData_TotalDaySinceInstalled);
            customEventParam.Add("playCount", analyticSaveData.AnalyticSaveData_TotalPlaySession);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);

            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format("T12\nlogTime: {0}\neventCounter: {1}\ncarID: {2}\nisAccepted: {3}\nsessionCount: {4}\nplayCount: {5}",GetEpochTime(),eventsCounter,offeredCarID,isAccepted,analyticSaveData.AnalyticSaveData_TotalAppSession,analyticSaveData.AnalyticSaveData_TotalPlaySession);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    public void OnAnalytic_T13(int achievementID)
    {
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            string customEventName = "achievement";
            var customEventParam = new Dictionary<string, object>();
            customEventParam.Add("logTime", GetEpochTime());
            customEventParam.Add("eventCounter", EventCounter);
            // Sent with the same three lifetime totals as the car purchase and rental events.
            customEventParam.Add("achievementID", achievementID);
            customEventParam.Add("sessionCount", analyticSaveData.AnalyticSaveData_TotalAppSession);
            customEventParam.Add("dayCount", analyticSaveData.AnalyticSaveData_TotalDaySinceInstalled);
            customEventParam.Add("playCount", analyticSaveData.AnalyticSaveData_TotalPlaySession);
            TTAnalytics.SendCustomEvent(customEventName, customEventParam);

            if (UI_AnalyticDebugWindow.Instance == null) return;
            var msg = string.Format("T13\nlogTime: {0}\neventCounter: {1}\nachievementID: {2}\nsessionCount: {3}\ndayCount: {4}\nplayCount: {5}",GetEpochTime(),eventsCounter,achievementID,analyticSaveData.AnalyticSaveData_TotalAppSession,analyticSaveData.AnalyticSaveData_TotalDaySinceInstalled,analyticSaveData.AnalyticSaveData_TotalPlaySession);
            UI_AnalyticDebugWindow.Instance.DebugAnalytic(msg);
        }
    }

    private void OnApplicationQuit()
    {
        // A final save on quit writes the current state of analyticSaveData.
        OnAppsClosed();
    }

    private void OnAppsClosed()
    {
        DebugLog("OnAppsClosed");
        SaveAnalyticData();
    }

    /// <summary>
    /// btnStartGame is counted before the click event is sent, so the start and end events that
    /// follow already include this press.
    /// </summary>
    public void OnButtonPressed(BUTTON_NAME btnName)
    {
        if (btnName == BUTTON_NAME.btnStartGame)
        {
            BtnPressedPerSession_StartGame++;
        }

        // The enum member name becomes the buttonName sent in the click event.
        OnAnalytic_T02(btnName.ToString());
    }

    private void OnGameStart()
    {
        DebugLog("OnGameStart");

        // The start event is sent before the lifetime play total is raised and saved, so events
        // sent later during this game already include it in playCount.
        OnAnalytic_T03();
        analyticSaveData.AnalyticSaveData_TotalPlaySession++;
        SaveAnalyticData();
    }

    private void OnGameEnd(DEATH_TYPE death_type)
    {
        // Only logs; the end-of-play event is sent only when OnAnalytic_T04 is called.
        DebugLog("OnGameEnd");
    }

    public void OnPurchaseIAPComplete()
    {
        DebugLog("OnPurchaseIAPComplete");

        // Only logs and saves the current data; no event is sent here.
        SaveAnalyticData();
    }

    public void OnShareSNS()
    {
        DebugLog("OnShareSNS");
        // Counted in memory without the isTTCoreInit check and not sent; the sharing event itself
        // goes through OnAnalytic_T11.
        OnShareSNS_Counter++;
    }

    public void OnRentCar()
    {
        DebugLog("OnRentCar");
        // Counted in memory only; the rental event is sent separately through OnAnalytic_T12.
        OnRentCar_Counter++;
    }
}
