/*
 * Drives the garage screen. On start it spawns the available cars and sizes the scroller. On
 * enable it subscribes to car-unlock events and schedules a delayed snap to the equipped car. The
 * scroller calls UpdateUI whenever a new car reaches the center, which stores its id in
 * currentCarID and sets the price label from that car's unlock case. The main button reads the
 * same currentCarID: an unlocked car is equipped and the main scene loaded; otherwise the unlock
 * path for its case runs, and each successful path ends in UnlockCar then UseCurrentCar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Fentaza.IAP;

public class GarrageController : MonoBehaviour
{
	#region UI_EVENT
	/// <summary>
	/// Id of the car last reported by the scroller or the unlock event; every button handler acts
	/// on this value, so it is null until UpdateUI has run once.
	/// </summary>
	private string currentCarID;
	/// <summary>
	/// Delay in seconds used as the insert time of the GoToCurrentCar callback in
	/// WaitAndGoToCurrentCar.
	/// </summary>
	public float waitScroll;

	public FC_PlayerCarSorter carList;
	public GarrageScroller uiScroller;

	public Text txtCarPrice;
	public Text txtCarName;
	public Button btn_UseOrBuy;
	public Button btn_close;
	public Button btnDebugUnlockAll;
    /// <summary>
    /// Pending delayed snap, kept so a re-enable within the delay replaces it instead of queuing a
    /// second one.
    /// </summary>
    private DG.Tweening.Sequence waitCurrentCarSeq;

	void OnEnable ()
	{
		// Subscribed here and removed in OnDisable, so only an enabled garage refreshes its label
		// when a car is unlocked.
		FC_Event.OnCarUnlockE += HandleOnCarUnlockE;

		// goto current car
		WaitAndGoToCurrentCar ();

		FC_AudioController.Instance.PlayMusic_Garage ();

		// init debug
		if (PlayerDebugMode.Instance.isCheatEnabled) {
			// The debug button is only switched on here, never off, so it stays visible once
			// shown.
			btnDebugUnlockAll.gameObject.SetActive (true);
		}

        carList.RefreshMaterial();
	}

	void OnDisable ()
	{
		FC_Event.OnCarUnlockE -= HandleOnCarUnlockE;
	}

	void HandleOnCarUnlockE (string car_id)
	{
		UpdateUI (car_id);
	}

	void Start ()
	{
		// Cars are spawned before getLastXPost is read; that value becomes max_x_post, the divisor
		// the scroller uses to turn a car's local x into a normalized scroll position.
		carList.SpawnAvailableCar ();
		uiScroller.SetDragSize ();
		uiScroller.max_x_post = carList.getLastXPost ();

		btn_UseOrBuy.onClick.AddListener (_OnUseOrBuyCar);
		btn_close.onClick.AddListener (_OnBackToMain);
		// The debug listener is added only when the button reference is assigned.
		if (btnDebugUnlockAll) {
			btnDebugUnlockAll.onClick.AddListener (OnDebugLockUnlockAll);
		}
	}

	void _OnBackToMain ()
	{
		FC_AudioController.Instance.OnButtonPress ();
		FC_SceneManager.Instance.GoToScene (Views.VIEW_MAIN_GAME);
	}

	/// <summary>
	/// Toggle: when isLockAll is true this press locks every car material; otherwise progress data
	/// unlocks all cars and their materials. The flag flips after either branch.
	/// </summary>
	void OnDebugLockUnlockAll ()
	{
		FC_AudioController.Instance.OnButtonPress ();
		if (carList.isLockAll) {
			carList.LockAllMaterial ();
		} else {
			PlayerProgress.Instance.UnlockAllCar ();
			carList.UnlockAllMaterial ();
		}

		carList.isLockAll = !carList.isLockAll;
	}

	void WaitAndGoToCurrentCar ()
	{
		// Killing without completing drops the old callback, so only the newest delayed snap
		// fires.
		if (waitCurrentCarSeq != null && waitCurrentCarSeq.IsActive ()) {
			waitCurrentCarSeq.Kill (false);
		}

		waitCurrentCarSeq = DOTween.Sequence ();
        waitCurrentCarSeq.InsertCallback(waitScroll, () =>
        {
            uiScroller.GoToCurrentCar();
        });
	}

	/// <summary>
	/// Called by the scroller each time a different car reaches the center, and by the unlock
	/// event. Unlocked cars show "USE THIS"; locked ones get a label from their unlock case, e.g.
	/// an INSTALL_APPS car whose app is present shows "CLAIM".
	/// </summary>
	public void UpdateUI (string car_id)
	{
		currentCarID = car_id;
		txtCarName.text = PlayerProgress.Instance.GetCarName (car_id);

		if (PlayerProgress.Instance.progressData.UnlockedCar.Contains (car_id)) {
			// jika sudah di unlock, klo di tekan langsung pake
			txtCarPrice.text = "USE THIS";
		} else {

			switch (PlayerProgress.Instance.GetCarDataOnID (currentCarID).Car_Unlock_Case) {
			case CAR_UNLOCK_CASE.BUY_OR_GACHA:
				_UpdateUI_Buy ();
				break;

			case CAR_UNLOCK_CASE.INSTALL_APPS:
				_UpdateUI_InstallApps ();
				break;

			case CAR_UNLOCK_CASE.LOGIN_KADOSAKU:
				_UpdateUI_Kadosaku ();
				break;

			case CAR_UNLOCK_CASE.FREE_UNLOCK:
				txtCarPrice.text = "USE THIS";
				break;
			}
		}
	}

	void _UpdateUI_Buy ()
	{
		// The IAP product id is the fixed prefix plus the car's IAP id; the label is set inside
		// the lookup callback, with "Not Available" on any failed lookup.
		var product_id = "com.smashydashy." + PlayerProgress.Instance.GetCurrentCarID_IAP (currentCarID);
		TTIAP.GetLocalizedPrice (product_id, (result) => {
			if (result.IsSuccess) {
				txtCarPrice.text = result.LocalPrice;
			} else {
				txtCarPrice.text = "Not Available";
			}
		});
	}

	void _UpdateUI_InstallApps ()
	{
		// Passes both the Android and iOS ids from the car data; the result picks CLAIM or
		// INSTALL.
		if (Fentaza.PackageChecker.PackageChecker.IsPackageInstalled (PlayerProgress.Instance.GetCarDataOnID (currentCarID).Android_ID,
			    PlayerProgress.Instance.GetCarDataOnID (currentCarID).IOS_ID)) {

			// jika aplikasi trsbt sudah terinstall
			txtCarPrice.text = "CLAIM";
		} else {
			txtCarPrice.text = "INSTALL";
		}
	}

	void _UpdateUI_Kadosaku ()
	{
		// Also passed to ShowLogin as its callback, so the same check refreshes the label after
		// the login dialog.
		if (PlatformController.isLogin) {
			txtCarPrice.text = "CLAIM";
		} else {
			txtCarPrice.text = "LOGIN";
		}
	}
	#endregion
	#region BUTTON_EVENT
	/// <summary>
	/// Membership in UnlockedCar is rechecked on press rather than relying on the label text.
	/// </summary>
	void _OnUseOrBuyCar ()
	{
		FC_AudioController.Instance.OnButtonPress ();
		if (PlayerProgress.Instance.progressData.UnlockedCar.Contains (currentCarID)) {
			UseCurrentCar ();
		} else {
			_OnGetThisCar ();
		}
	}

	/// <summary>
	/// Saves the choice, raises the spawn event, then loads the main scene; every successful unlock
	/// path ends here.
	/// </summary>
	void UseCurrentCar ()
	{
		PlayerProgress.Instance.SetCurrentCar (currentCarID);
		FC_Event.OnSpawnPlayerCar ();
		FC_SceneManager.Instance.GoToScene (Views.VIEW_MAIN_GAME);
	}

	void _OnGetThisCar ()
	{
		// When isTTCoreInit is false the unlock case is not consulted: the car is unlocked and
		// equipped directly.
		if (PlayerProgress.Instance.isTTCoreInit) {
			switch (PlayerProgress.Instance.GetCarDataOnID (currentCarID).Car_Unlock_Case) {
			case CAR_UNLOCK_CASE.BUY_OR_GACHA:
				_OnPurchaseCar ();
				break;

			case CAR_UNLOCK_CASE.INSTALL_APPS:
				_OnGoToTargetAppStore ();
				break;

			case CAR_UNLOCK_CASE.LOGIN_KADOSAKU:
				_OnGoToLoginKadoSaku ();
				break;

			case CAR_UNLOCK_CASE.FREE_UNLOCK:
				UseCurrentCar ();
				break;
			}
		} else {
			// jika sdk ttcore belum siap (there is no internet connection or etc)
			PlayerProgress.Instance.UnlockCar (currentCarID);
			UseCurrentCar ();
		}
	}

	void _OnPurchaseCar ()
	{
		// With cheats enabled the store is skipped and the car is unlocked and equipped at once.
		if (PlayerDebugMode.Instance.isCheatEnabled) {
			Debug.LogWarning ("CHEAT! HARUSNYA BELI INI!! " + currentCarID);
			PlayerProgress.Instance.UnlockCar (currentCarID);
			UseCurrentCar ();
			return;
		}
		// Opens the notification with empty text; the later OnUpdateNotif calls fill it with the
		// outcome.
		FC_Event.OnShowNotif (string.Empty);

		var product_id = "com.smashydashy." + PlayerProgress.Instance.GetCurrentCarID_IAP (currentCarID);
		Debug.Log (product_id);

		// A purchase count above zero means the product was bought before, so the car is unlocked
		// through the notification's callback without a new purchase.
		if (Unibiller.GetPurchaseCount (product_id) > 0) {
			FC_Event.OnUpdateNotif ("Already Purchased", () => {
				PlayerProgress.Instance.UnlockCar (currentCarID);
				UseCurrentCar ();
			});
			return;
		}


		// On success analytics are logged and unlocking happens in the notification callback;
		// cancellation and failure only change the message and leave the car locked.
		TTIAP.Purchase (product_id, (result) => {
			if (result.IsSuccess) {
				FC_AnalyticController.Instance.OnButtonPressed (BUTTON_NAME.btnPurchaseCar);
				FC_AnalyticController.Instance.OnAnalytic_T08 (PlayerProgress.Instance.GetCarIDNumber (currentCarID));
				FC_Event.OnUpdateNotif ("Purchase Success", () => {
					PlayerProgress.Instance.UnlockCar (currentCarID);
					UseCurrentCar ();
				});
			} else {
				if (result.IsCancelled) {
					FC_Event.OnUpdateNotif ("Purchase cancelled!");
				} else {
					FC_Event.OnUpdateNotif ("Purchase Failed!");
				}

				Debug.Log ("Transaction Failed");
			}
		});


	}

	/// <summary>
	/// The install check is repeated at press time: an installed app unlocks the car, otherwise the
	/// car's REDIRECT_URL is opened and the car stays locked.
	/// </summary>
	void _OnGoToTargetAppStore ()
	{
		// apabila belum install akan kebawa ke link appnya
		if (Fentaza.PackageChecker.PackageChecker.IsPackageInstalled (PlayerProgress.Instance.GetCarDataOnID (currentCarID).Android_ID,
			    PlayerProgress.Instance.GetCarDataOnID (currentCarID).IOS_ID)) {
			// jika aplikasi trsbt sudah terinstall
			FC_AnalyticController.Instance.OnButtonPressed (BUTTON_NAME.btnPurchaseCar);
			PlayerProgress.Instance.UnlockCar (currentCarID);
			UseCurrentCar ();
		} else {
			Application.OpenURL (PlayerProgress.Instance.GetCarDataOnID (currentCarID).REDIRECT_URL);
		}
	}

	/// <summary>
	/// Logged in means an immediate unlock; otherwise the login dialog is shown and afterwards only
	/// the label is refreshed, so the player presses again to claim.
	/// </summary>
	void _OnGoToLoginKadoSaku ()
	{
		Debug.LogWarning ("_OnGoToLoginKadoSaku "+ PlatformController.isLogin);
		if (PlatformController.isLogin) {
			FC_AnalyticController.Instance.OnButtonPressed (BUTTON_NAME.btnPurchaseCar);
			PlayerProgress.Instance.UnlockCar (currentCarID);
			UseCurrentCar ();
		} else {
			PlatformController.ShowLogin (_UpdateUI_Kadosaku);
		}
	}
	#endregion

    #region FOR DEBUG
    /// <summary>
    /// Unlocks the current car without equipping it or refreshing the label; no listener is
    /// attached to it in this class.
    /// </summary>
    void _OnDebugUnlockCar()
    {
        PlayerProgress.Instance.UnlockCar(currentCarID);
    }
    #endregion
}
