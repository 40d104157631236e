/*
 * Shows a preview of the last screenshot and posts it to Facebook, Twitter or Instagram through
 * the social SDK. Show records where sharing started, which decides the share link and the
 * analytics label; each share call re-reads the latest screenshot before posting. Results from
 * every network go through one handler that picks the notification text and logs successful
 * shares.
 */
using UnityEngine;
using UnityEngine.UI;
using Touchten;
using Touchten.Social;
using Touchten.NativeToast;
using DG.Tweening;
using Touchten.PackageChecker;


public class ShareController : MonoBehaviour {

	const string shareToFB = "FB";
	const string shareToTwitter = "Twitter";
	const string shareToInsta = "Instagram";

	public static ShareController Instance;
	public GameObject window;
	public Image img;


	private Texture2D tempTex;
	private SHARE_FROM currentShareState;

	void Awake () {
		ShareController.Instance = this;
	}

	public void Show (SHARE_FROM share_from) {
		// The origin is stored first because the link and analytics label chosen later depend on
		// it.
		currentShareState = share_from;
		FC_AudioController.Instance.OnButtonPress();
		FC_Event.OnUpdateCurrentView(Views.VIEW_SHARE);
		window.transform.localScale = Vector3.zero;
		tempTex = ScreenShotSystem.instance.lastScreenShot;
		// The sprite covers the whole texture, is pivoted at its centre and uses 100 pixels per
		// unit.
		img.sprite = Sprite.Create(tempTex,  new Rect(0, 0, tempTex.width, tempTex.height),  new Vector2(0.5f, 0.5f), 100);
		window.SetActive(true);
		window.transform.DOScale(1, 0.0f).SetEase(Ease.OutQuart);
	}

	public void Hide () {
		FC_AudioController.Instance.OnButtonPress();
		FC_Event.OnToogleBackKey(false);
		// The back key is disabled until the zero-duration tween completes; then the view returns
		// to gacha, the back key is re-enabled and the window is hidden.
		window.transform.DOScale(0, 0.0f).SetEase(Ease.Linear).OnComplete(()=> {

			FC_Event.OnUpdateCurrentView(Views.VIEW_GACHA);
			FC_Event.OnToogleBackKey(true);
			window.SetActive(false);
		});
	}

	public SHARE_FROM SetCurrentShareState
    {
        set
        {
            this.currentShareState = value;
        }
    }

	public void ShareFB(){
		FC_AudioController.Instance.OnButtonPress();
		if(PlayerProgress.Instance.isTTCoreInit){
			FC_Event.OnShowNotif(string.Empty);
			tempTex = ScreenShotSystem.instance.lastScreenShot;
			// Facebook receives the image with an empty caption, while Twitter and Instagram get
			// text from GetShareText.
			TTSocial.Facebook.PostImage (string.Empty, tempTex, delegate (IActionResult result) {
				ShareCallbackHandler (result, shareToFB);
			});
		}
	}

	public void ShareTwitter(){
		FC_AudioController.Instance.OnButtonPress();
		if(PlayerProgress.Instance.isTTCoreInit){
			FC_Event.OnShowNotif(string.Empty);
			tempTex = ScreenShotSystem.instance.lastScreenShot;

			TTSocial.Twitter.PostImage (GetShareText(shareToTwitter), tempTex, delegate (IActionResult result) {
				ShareCallbackHandler (result, shareToTwitter);
			});
		}
	}

	public void ShareInsta(){
		FC_AudioController.Instance.OnButtonPress();
        if (PlayerProgress.Instance.isTTCoreInit)
        {
            FC_Event.OnShowNotif(string.Empty);

            // Instagram is checked on the device first; when it is missing the notification says
            // so and no post is attempted.
            if (!PackageChecker.IsPackageInstalled("com.instagram.android", "instagram"))
            {
                FC_Event.OnUpdateNotif("Instagram Not Found");
                return;
            }

			tempTex = ScreenShotSystem.instance.lastScreenShot;
            TTSocial.Instagram.PostImage(GetShareText(shareToInsta), tempTex, delegate(IActionResult result)
            {
                ShareCallbackHandler(result, shareToInsta);
            });
        }
	}




	private void ShareCallbackHandler (IActionResult result, string shareTo) {
		if(result.IsSuccess){
			FC_Event.OnUpdateNotif("Success!");
			FC_AnalyticController.Instance.OnAnalytic_T11(GetShareFrom, shareTo);
		}else{
			if(PlayerDebugMode.Instance.isCheatEnabled){
				// With cheats enabled the raw error is shown even for a cancellation; otherwise
				// cancelled and failed posts get different messages.
				FC_Event.OnUpdateNotif(result.Error);
			}
			else {
				if(result.Cancelled){
					FC_Event.OnUpdateNotif("Canceled");
				}else{
					FC_Event.OnUpdateNotif("Check Your Connection...");
				}
			}
		}
	}

	private string GetShareFrom {
		// Analytics label: "acquireCar" for the gacha origin, "resultScreen" for any other.
		get{
			if(currentShareState == SHARE_FROM.GACHA){
				return "acquireCar";
			}
			return "resultScreen";
		}
	}

	private string GetShareText (string shareTo) {
		string shareText;
		
		if(currentShareState == SHARE_FROM.GACHA) {
			// Result has the form random sentence, one space, link; an empty link still leaves the
			// trailing space.
			shareText = GameParam.RandomShareSentences + " ";
		}else {
			shareText = GameParam.RandomShareSentences + " ";
		}

		shareText += GetShareLink (shareTo);

		return shareText;
	}

    private string GetShareLink(string shareTo)
    {
		string res = string.Empty;

		// A network name matching none of the three constants leaves the result an empty string.
		switch(shareTo)
		{
		case shareToFB:
			if(currentShareState == SHARE_FROM.GACHA){
				res = GameParam.Share_FB_Gacha; 
			}else{
				res = GameParam.Share_FB_Result; 
			}
			break;
		case shareToTwitter:
			if(currentShareState == SHARE_FROM.GACHA){
				res = GameParam.Share_TW_Gacha; 
			}else{
				res = GameParam.Share_TW_Result; 
			}
			break;
		case shareToInsta:
			if(currentShareState == SHARE_FROM.GACHA){
				res = GameParam.Share_IG_Gacha; 
			}else{
				res = GameParam.Share_IG_Result; 
			}
			break;
		}

		return res;
    }
}
