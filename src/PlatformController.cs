/*
 * Connects game events to the ad, KadoSaku, leaderboard, purchase-restore and Google Play Games
 * services. OnEnable subscribes handlers to FC_Event, so interstitials, videos, reward videos,
 * leaderboard submission and the KadoSaku view run in response to game events. Ad caching uses one
 * flag per format to keep a second request from starting while one is pending. Achievement claims
 * go through achievementList: when it is empty, TriggerKadoPoin fetches it and a coroutine waits
 * until the fetch clears the wait flag, then claims the pending achievement. Mail data arrives
 * through the static mailResult and is read by the GetCarData and newsMail properties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KadoSaku.Api;
using Touchten.Ads;
using Facebook.Unity;
using Newtonsoft.Json;
using Touchten.NativeToast;
using Touchten.IAP;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using KadoSaku.Api.Types;

public class PlatformController : MonoBehaviour {

	private const string leaderboardID = "56d02429ece694753a169378";
	/// <summary>
	/// Each flag is set when a cache request starts and cleared in its callback whatever the
	/// result, so overlapping requests for the same format are skipped.
	/// </summary>
	private bool cachingInterstitial = false;
	private bool cachingVideo = false;
	private bool cachingRewardVideo = false;

	public static PlatformController instance;
	public static IMailResult mailResult;
	[SerializeField] private bool showDebug = true;
	[SerializeField] private bool showAds = true;

	/// <summary>
	/// Counter that paces ShowAds; starts at 1 and cycles back to 1 after a video.
	/// </summary>
	int n = 1;
	// ==============================================
	// Ads
	// ==============================================
	private Action rewardAction;

	public static string GetCarData {
		// Returns the CustomData of the first mail whose title lowercases to "cardata", or an
		// empty string when there is no mail result or no such mail.
		get {
			if (mailResult == null) {
				return string.Empty;
			}
		
			for (int i = 0; i < mailResult.Mails.Count; i++) {
				if (mailResult.Mails [i].Title.ToLower () == "cardata") {
					return mailResult.Mails [i].CustomData;
				}
			}

			return string.Empty;
		}
	}

	public static List<NewsItem> newsMail {
		// Deserializes the CustomData of every mail titled "news" (any letter case) into a
		// NewsItem, in mail order; an absent mail result gives an empty list.
		get {

			List<NewsItem> newsItems = new List<NewsItem> ();
			if (mailResult == null) {
				return newsItems;
			}

			for (int i = 0; i < mailResult.Mails.Count; i++) {
			
				if (mailResult.Mails [i].Title.ToLower () == "news") {
					NewsItem item = JsonConvert.DeserializeObject<NewsItem> (mailResult.Mails [i].CustomData);
					newsItems.Add (item);
				}
			}

			return newsItems;
		}

	}



	// ==============================================
	// KadoSaku
	// ==============================================
	Dictionary<string, IAchievementModel> achievementList = new Dictionary<string, IAchievementModel> ();

	/// <summary>
	/// Keyed by achievement Name. A name that is already present is replaced, so a second list
	/// (two fetches in flight) adds nothing twice.
	/// </summary>
	public IList<IAchievementModel> SetUpAchievementList {
		set {
			for (int i = 0; i < value.Count; i++) {
				achievementList [value [i].Name] = value [i];
			}
		}
	}

	public void FetchAchievement (Action onSuccess, Action onFailed) {
		// Only an empty list triggers a request; once the list holds entries, onSuccess runs at
		// once without contacting the server.
		if (achievementList.Count == 0 || achievementList == null) {
			FC_Event.OnShowNotif (string.Empty);
			KS.Achievement.GetAchievementList ((IAchievementListResult result) => {
				if(result.Error == null){
					this.SetUpAchievementList = result.AchievementList;
					FC_Event.OnUpdateNotif ("Fetch Achievement Success!!");
					if(onSuccess != null){
						onSuccess();
					}
				}else{
					FC_Event.OnUpdateNotif ("Failed");
					if(onFailed != null){
						onFailed();
					}
				}
			});
		}
		else{
			if(onSuccess != null){
				onSuccess();
			}
		}
	}

	public string GetKadoPoin (string name) {
		string res = string.Empty;
		// A missing name, an empty action list or any null along the chain is caught and logged,
		// so callers get an empty string instead of an exception.
		try{
			res = achievementList[name].AchievementActionList[0].ReceivedPoint.Point.ToString();
		}catch (Exception e) {
			Debug.Log(e.Message);
		}

		return res;
	}

	/// <summary>
	/// Written by TriggerKadoPoin and read by ClaimKadoPoin, which may run later from the waiting
	/// coroutine.
	/// </summary>
	private string pendingAchievementName = string.Empty;
	private Action achievementCallback;

	/// <summary>
	/// True while GetAchievementData's request is pending; WaitingAchievement polls it.
	/// </summary>
	bool wait = false;

	void OnEnable(){
		FC_Event.OnShowTorroRixE += ShowKadoSaku;
		FC_Event.OnShowAdsE += ShowAds;
		FC_Event.OnResetGameE += CacheRewardVideo;
		FC_Event.OnShowRewardAdsE += ShowRewardVideo;
		FC_Event.OnGameEndedE += SumbitToLeaderboard;
	}

	void OnDisable(){
		FC_Event.OnShowTorroRixE -= ShowKadoSaku;
		FC_Event.OnShowAdsE -= ShowAds;
		FC_Event.OnResetGameE -= CacheRewardVideo;
		FC_Event.OnShowRewardAdsE -= ShowRewardVideo;
		FC_Event.OnGameEndedE -= SumbitToLeaderboard;
	}

	void Awake(){
		instance = this;
	}

	void Start () {
		// Keeps the device screen from dimming or locking while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Determines whether this instance is vid ads ready.
	/// </summary>
	/// <value><c>true</c> if this instance is vid ads ready; otherwise, <c>false</c>.</value>
	public static bool isVidAdsReady {
		get {
			// Reports ready when the core SDK is not initialised, so callers never block on an
			// absent SDK.
			if(!PlayerProgress.Instance.isTTCoreInit){ return true; }
			return TTAds.RewardedVideo.IsRewardedVideoReady;
		}
	}
	public static bool isLogin {
		get {
			if(!PlayerProgress.Instance.isTTCoreInit){ return false; }
			return KS.IsLogin;
		}
	}

	// ==============================================
	// Ads Private Function
	// ==============================================

	// ==============================================
	// Interstitial
	// ==============================================
	void ShowAds(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		if(showAds){
			// A new interstitial is requested on every call, whichever branch follows.
			CacheInterstitial();
			// Tracing from n = 1: calls one and two only increment, calls three and four show an
			// interstitial and request a video (n becomes 4, then 5), call five shows the video
			// and resets n to 1.
			if(n < 3){
				n++;
			}else if(n >= 5){
				ShowVideo();
				n = 1;
			}else{
				ShowInterstitial();
				CacheVideo();
				n++;
			}
		}
	}
	void CacheInterstitial(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		if(!cachingInterstitial){
			if(!TTAds.Interstitial.IsInterstitialReady){
				DebugPlatform("Ads: Cache Interstitial");
				cachingInterstitial = true;
				TTAds.Interstitial.Cache((object sender, AdsResult result) => {
					cachingInterstitial = false;
				});
			}
		}
	}
	/// <summary>
	/// Caches the video.
	/// </summary>
	void CacheVideo(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		if(!cachingVideo){
			if(!TTAds.Video.IsVideoReady){
				DebugPlatform("Ads: Cache Video");
				cachingVideo = true;
				TTAds.Video.Cache((object sender, AdsResult res) => {
					cachingVideo = false;
				});
			}
		}
	}
	void ShowInterstitial(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		if(TTAds.Interstitial.IsInterstitialReady){
			DebugPlatform("Ads: Show Interstitial");
			// The analytic event fires from the second delegate passed to Show.
			TTAds.Interstitial.Show(null, delegate {
				FC_AnalyticController.Instance.OnAnalytic_T09();
			}, null);
		}
	}

	// ==============================================
	// Rewarded Video
	// ==============================================
	
	void CacheRewardVideo(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		// Called on game reset, so a rewarded video is requested ahead of the next offer.
		if(!showAds){ return; }
		if(!cachingRewardVideo){
			if(!TTAds.RewardedVideo.IsRewardedVideoReady){
				DebugPlatform("Ads: Cache Reward Video");
				cachingRewardVideo = true;
				TTAds.RewardedVideo.Cache((object sender, AdsResult result) => {
					cachingRewardVideo = false;
				});
			}
		}
	}
	void ShowVideo(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		if(TTAds.Video.IsVideoReady){
			DebugPlatform("Ads: Show Video");
			TTAds.Video.Show(null, null, null);	
		}
	}
	void ShowRewardVideo(Action callback){
		if(PlayerProgress.Instance.isTTCoreInit){
			if(!showAds){ 
				return;
			}
			// The callback is stored before showing because the SDK delegate calls GetRewards
			// later, which invokes whatever rewardAction holds at that moment.
			rewardAction = callback;
			if(PlayerProgress.Instance.progressData.isUseSound){
				FC_AudioController.Instance.OnButtonPress();
			}
			if(TTAds.RewardedVideo.IsRewardedVideoReady){
				DebugPlatform("Ads: Show Reward Video");
				// The first delegate receives the reward and clears the skip flag; the second
				// grants the reward via GetRewards.
				TTAds.RewardedVideo.Show (delegate(AdsReward obj) {
					FC_AnalyticController.Instance.isSkip = false;
				}, delegate {
					GetRewards();
				}, null);
			}else{
				DebugPlatform("Video is Not Ready");
			}
		}
	}
	void GetRewards(){
		DebugPlatform("Get Reward");
		if(PlayerProgress.Instance.progressData.isUseSound){
			FC_AudioController.Instance.OnButtonPress();
		}
		rewardAction();
	}

	


	// ==============================================
	// Leaderboard
	// ==============================================
	void SumbitToLeaderboard(DEATH_TYPE type){
		DebugPlatform("Leaderboard: Send To Leaderboard");
		if(PlayerProgress.Instance.isTTCoreInit){
			// Submits the last score from PlayerProgress when the game ends; the result is only
			// logged.
			KS.Leaderboard.SubmitScore(leaderboardID, PlayerProgress.Instance.LastScore, delegate (IActionResult result) {
				DebugPlatform("Leaderboard: Result= "+ result.IsSuccess);
			});
		}
	}

	void ShowLeaderboard(){
		DebugPlatform("Leaderboard: Show Leaderboard");
		if(PlayerProgress.Instance.isTTCoreInit){
			KS.Leaderboard.ShowView(leaderboardID);
		}
	}

	// ==============================================
	// Kado Saku
	// ==============================================
	/// <summary>
	/// Triggers the kado poin.
	/// </summary>
	/// <param name="achievementName">Achievement name.</param>
	/// <param name="callBack">Call back.</param>
	public void TriggerKadoPoin (string achievementName, Action callBack = null) {
		FC_Event.OnShowNotif (string.Empty);
		pendingAchievementName = achievementName;
		achievementCallback = callBack;

		// If achievements are already loaded the claim happens now; otherwise it waits for the
		// fetch.
		if (achievementList.Count > 0) {
			ClaimKadoPoin();
		} else {
			wait = true;
			// Started by name because Unity's StopCoroutine(string), used in GetAchievementData on
			// failure, only stops coroutines started by name.
			StartCoroutine("WaitingAchievement");
			GetAchievementData();
		}
	}
	/// <summary>
	/// Gets the achievement data.
	/// </summary>
	public void GetAchievementData() {
		KS.Achievement.GetAchievementList((IAchievementListResult result) => {
			if(result.Error == null){
				SetUpAchievementList = result.AchievementList;
			}else {
				// Stopping the waiting coroutine on error means no claim is attempted.
				StopCoroutine("WaitingAchievement");
				FC_Event.OnUpdateNotif("Check Your Connection...");
			}
			// Cleared on both outcomes; after a success the waiting coroutine sees false on its
			// next frame and proceeds to ClaimKadoPoin.
			wait = false;
		});
	}

	IEnumerator WaitingAchievement () {
		while (wait) {
			yield return new WaitForEndOfFrame();
		}
		ClaimKadoPoin();
	}
		
	private void ClaimKadoPoin() {
		// The indexer throws when pendingAchievementName is not a Name in the list.
		IAchievementModel achievement = achievementList [pendingAchievementName];

		KS.Achievement.TriggerAchievement (achievement.Id, (IAchievementTransactionResult result) => {
			if(result.Error == null){
				FC_Event.OnUpdateNotif("Success\nYou Get "+ achievement.AchievementActionList[0].ReceivedPoint.Point.ToString()+ " Kado Poin");
				FC_AnalyticController.Instance.OnAnalytic_T06("achievement_claim");
				if(achievementCallback != null){
					achievementCallback();
				}
			}else {
				// Code 204 is treated as already claimed and still runs the callback; -1 shows a
				// connection message; any other error code updates no notification.
				if(result.Error.Code == 204){
					FC_Event.OnUpdateNotif("You Already Claimed This Item");
					if(achievementCallback != null){
						achievementCallback();
					}
				}
				else if (result.Error.Code == -1){
					FC_Event.OnUpdateNotif("Check Your Connection...");
				}
			}
		});
	}
		
	void ShowKadoSaku(){
		DebugPlatform("KadoSaku: Show KadoSaku");
		// The login handler is attached before the initialisation check, so it is attached even
		// when the view cannot open; CloseKadoSaku removes it.
		KS.Authentication.onLoginEvent += KS_Authentication_onLoginEvent;
		if(PlayerProgress.Instance.isTTCoreInit){
			KS.Reward.ShowView ();
			FC_AnalyticController.Instance.OnAnalytic_T06("kadoSaku");
		}
	}

	public void CloseKadoSaku(){
		KS.Authentication.onLoginEvent -= KS_Authentication_onLoginEvent;
	}

	void KS_Authentication_onLoginEvent (IActionResult result) {
		if(result.IsSuccess){
			// isFirstLogin is set after a successful trigger or a 204 response, so the login
			// achievement is attempted until one of those outcomes.
			if(!PlayerProgress.Instance.progressData.isFirstLogin ){
				string achievementID = "57428d1b7273f0e568f56b99";

				KS.Achievement.TriggerAchievement (achievementID, delegate(IAchievementTransactionResult res) {
					if(res.Error == null){
						FC_AnalyticController.Instance.OnAnalytic_T06("achievement_login");
						KS.Achievement.ShowAchievementResultView ();
						PlayerProgress.Instance.progressData.isFirstLogin = true;
					}else {
						if(res.Error.Code == 204){
							PlayerProgress.Instance.progressData.isFirstLogin = true;
						}
						Debug.Log("Error :"+ res.Error.Message);
					}
				});
			}
		}
	}

	public void TriggerScorePoin(int score){

		string achievementID = string.Empty;

		// Tiers are checked highest first: 101 and above, 50 to 100, 25 to 49, 10 to 24; for
		// example a score of 100 fails the strict "> 100" test and takes the 50 tier. Scores below
		// 10 trigger nothing.
		if(score > 100){
			achievementID = "57428cbf7273f0e568f56b96";
		}
		else if(score >= 50){
			achievementID = "57428bb57273f0e568f56b93";
		}
		else if(score >= 25){
			achievementID = "57428adb7273f0e568f56b90";
		}
		else if(score >= 10){
			achievementID = "574289897273f0e568f56b8d";
		}

		if(score >= 10){
			KS.Achievement.TriggerAchievement (achievementID, delegate(IAchievementTransactionResult result) {
				
			});
		}
	}

	// ==============================================
	// CS/PS Id
	// ==============================================
	public static void ShowLogin (Action callback) {

		// The raw SDK error message is shown only with cheats enabled; players see a generic
		// connection message.
		KS.Authentication.ShowLoginView (delegate(IActionResult result) {
			if(result.IsSuccess){
				if(callback != null){
					callback();
				}
			}else{
				if(PlayerDebugMode.Instance.isCheatEnabled){
					FC_Event.OnUpdateNotif(result.Error.Message);
				}else{
					FC_Event.OnUpdateNotif("Check Your Connection...");
				}
			}
		});
	}
		
	void DebugPlatform(string msg){
		Debug.Log("<color=green>PlatformController, </color> "+msg);
	}

	// ==============================================
	// In App Purchased
	// ==============================================
	public static void RestorePurchase(){
		FC_Event.OnShowNotif("Restore Purchase...");
		TTIAP.RestorePurchase ((IAPRestoreResult result) => {
			if(result.Error == null){
				// Restored item ids are handed to PlayerProgress before the success notification.
				PlayerProgress.Instance.RestorePurchase(result.ItemIds);
				FC_Event.OnUpdateNotif("Restore Purchase success!");
			}else {
				if(PlayerDebugMode.Instance.isCheatEnabled){
					FC_Event.OnUpdateNotif(result.Error.Message);
				}else{
					FC_Event.OnUpdateNotif("Check Your Connection...");
				}
			}
		});
	}

	// ==============================================
	// GPGS
	// ==============================================
	/// <summary>
	/// Gets a value indicating whether this PlatformController is authenticated.
	/// </summary>
	/// <value><c>true</c> if is authenticated; otherwise, <c>false</c>.</value>
	public static bool IsAuthenticated {
		get {
			return Social.localUser.authenticated;
		}
	}
	/// <summary>
	/// Logins to GPGS.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public static void LoginGPGS (Action<bool> callback) {
		FC_Event.OnShowNotif (string.Empty);
		PlayGamesPlatform.Activate();
		// The caller's callback runs before the notification and before the login flag is saved.
		Social.localUser.Authenticate ((bool isSuccess) => {
			if(callback != null){
				callback(isSuccess);
			}

			if(isSuccess){
				FC_Event.OnUpdateNotif("Success Login Goggle Play Service");
				PlayerProgress.Instance.progressData.isLoginGPGS = true;
				PlayerProgress.Instance.SaveData();
			}else{
				FC_Event.OnUpdateNotif("Failed Login Goggle Play Service");
			}
		});
	}
	/// <summary>
	/// Logouts from GPGS.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public static void LogOutGPGS (Action callback) {
		FC_Event.OnShowNotif (string.Empty);
		// Sign-out is not awaited: the callback, notification and cleared login flag all follow
		// immediately.
		PlayGamesPlatform.Instance.SignOut ();
		if(callback != null){
			callback();
		}
		FC_Event.OnUpdateNotif("Goggle Play Service Disconnected");
		PlayerProgress.Instance.progressData.isLoginGPGS = false;
		PlayerProgress.Instance.SaveData();
	}
	/// <summary>
	/// Triggers to GPGS.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public static void TriggerGPGS (string id) {
		var percent = 100.00;

		// Reporting 100 percent progress marks the achievement as fully completed.
		Social.ReportProgress(id, percent, (bool success) => {
		});
	}
	/// <summary>
	/// Shows the GPGS achievement.
	/// </summary>
	public static void ShowGPGSAchievement () {
		// When not authenticated this call only starts a login; the achievements UI is not opened
		// in that call.
		if(!PlatformController.IsAuthenticated){
			PlatformController.LoginGPGS((bool success) => {
				
			});
		}else{
			Social.ShowAchievementsUI ();
		}
	}
}
