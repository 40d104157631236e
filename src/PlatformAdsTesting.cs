/*
 * Runs a debug panel for manually testing each ad format: every Cache method sets its label to
 * "Caching" and the SDK callback replaces it with "Ready" or "Error: " plus the message, while the
 * Show methods play the cached ad and set the label back to "None". Every button handler returns
 * early until PlayerProgress reports the core SDK initialised. The toggle button that opens the
 * panel is visible only while the debug Ads flag is on, and that flag is checked at Start and
 * again whenever the debug-view event fires.
 */
using UnityEngine;
using Touchten.Ads;
using UnityEngine.UI;

public class PlatformAdsTesting : MonoBehaviour {

	public Text Interstitial, Video, RewardVid, Banner;
	public GameObject window;
	public GameObject toggleButton;
	public static PlatformAdsTesting instance;
	void Awake(){
		// Other scripts reach the panel through this static field, which holds the most recently
		// awakened instance.
		instance = this;
	}

	void OnEnable(){
		FC_Event.OnSetUpDebugViewE += FC_Event_OnSetUpDebugViewE;
	}

	void OnDisable(){
		FC_Event.OnSetUpDebugViewE -= FC_Event_OnSetUpDebugViewE;
	}

	void Start(){
		// The OnEnable subscription only reacts to later events, so the handler is called once
		// here to set the button's initial visibility.
		FC_Event_OnSetUpDebugViewE();
	}

	void FC_Event_OnSetUpDebugViewE(){
		// The toggle button shows only while the debug window's Ads flag is on.
		toggleButton.SetActive(PlayerDebugMode.Instance.isAdsControllerEnabled);
	}

	public void CacheIntestitial(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		Interstitial.text = "Caching";
		// Cache returns at once, so the label reads "Caching" until the callback reports the
		// outcome.
		TTAds.Interstitial.Cache((object sender, AdsResult e) => {
			if(e.IsSuccess){
				Interstitial.text = "Ready";
			}
			else{
				Interstitial.text = "Error: "+ e.Error.Message;
			}
		});
	}

	public void ShowInterstitial(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		TTAds.Interstitial.Show();
		// The label is reset right after Show is called, without waiting for the ad to finish.
		Interstitial.text = "None";
	}

	public void CacheVid(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		Video.text = "Caching";
		TTAds.Video.Cache((object sender, AdsResult e) => {
			if(e.IsSuccess){
				Video.text = "Ready";
			}
			else{	
				Video.text = "Error: "+ e.Error.Message;
			}
		});
	}

	public void ShowVid(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		TTAds.Video.Show();
		Video.text = "None";	
	}
	public void CacheRewVid(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		RewardVid.text = "Caching";
		TTAds.RewardedVideo.Cache((object sender, AdsResult e) => {
			if(e.IsSuccess){
				RewardVid.text = "Ready";
			}
			else{	
				RewardVid.text = "Error: "+ e.Error.Message;
			}
		});
	}

	public void ShowRewVid(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		// Unlike the other formats, the rewarded label is reset only inside the second delegate
		// passed to Show.
		TTAds.RewardedVideo.Show(null, delegate {
			RewardVid.text = "None";
		});
	}
		

	public void CacheBanner(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		Banner.text = "Caching";
		TTAds.Banner.Cache((object sender, AdsResult e) => {
			if(e.IsSuccess){
				Banner.text = "Ready";
			}
			else{	
				Banner.text = "Error: "+ e.Error.Message;
			}
		});
	}

	public void ShowBanner(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		// The banner label is reset only when Show reports success; on failure it keeps its
		// previous text.
		TTAds.Banner.Show((object sender, AdsResult e) => {
			if(e.IsSuccess){
				Banner.text = "None";
			}
		});	
	}

	public void DestroyBanner(){
		if(!PlayerProgress.Instance.isTTCoreInit){ return;}
		TTAds.Banner.Destroy();
		Banner.text = "None";
	}

	public void ToogleAds(){
		// Each press flips the panel between shown and hidden.
		window.SetActive(!window.activeSelf);
	}
}
