/*
 * Offers the player a temporary car in exchange for watching a rewarded video after each game
 * reset. On reset it picks a random still-locked Elite or Unique car, waits one second, and shows
 * the window only if a video ad is ready, the rent timer allows it and RentCarLife is -1.
 * Accepting plays the ad, then makes the offered car current and restarts the game; hiding resets
 * the rent timer. Window parts animate in and out through staggered DOTween sequences that are
 * killed before being rebuilt.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class FC_RentCar : MonoBehaviour {
//Link Field:
	[SerializeField] FC_PlayerCarMeshCreator carPrefab;
	[SerializeField] Transform spawnPoint;

	public Object_Scaller carParentScaller;

	public UI_ImageFader fader_bg1;
	public UI_ImageFader fader_bg2;

	public UI_ScallerRect scale_carSpot;
	public UI_ScallerRect scale_btnNo;
	public UI_ScallerRect scale_btnYes;
	public UI_ScallerRect scale_txtName;
	public UI_ScallerRect scale_txtRentAds;

	public Button btn_rent;
	public Button btn_norent;

	public Text txtCarName;
	public Text txtRentAds;
	/// <summary>
	/// Id of the car in the window, set by SpawnRentCar and used by the analytics and rental steps.
	/// </summary>
	string rentCarID = string.Empty;
	/// <summary>
	/// Set when the rent button is pressed so the later HideWindow does not log the offer as
	/// declined.
	/// </summary>
	bool acceptOffer = false;

	Sequence waitAndShowRental;
	Sequence windowAnimationSeq;

//================================================================================================================
	void OnEnable(){
		FC_Event.OnHideRentCarE += HideWindow;
		FC_Event.OnResetGameE += ShowRent;
	}

	void OnDisable(){
		FC_Event.OnHideRentCarE -= HideWindow;
		FC_Event.OnResetGameE -= ShowRent;
	}

	void Start(){
		btn_rent.onClick.AddListener( RentCar );
		btn_norent.onClick.AddListener( HideWindow );
	}
//================================================================================================================

	void ShowRent(){
		
		// An empty id means every Elite and Unique car is unlocked, so there is nothing to offer;
		// the transition still ends here.
		if(GetCarID() == string.Empty){
			FC_Event.OnHandleUI_ScreenTransition_Hide();
			FC_Event.OnToogleBackKey(true);
			return;
		}

		// The blocker stays on through the one-second wait and is released by OnWaitComplete or by
		// HideWindow.
		FC_Event.OnEnableBlocker();
		// Killing a pending wait keeps two quick resets from running OnWaitComplete twice.
		if(waitAndShowRental != null && waitAndShowRental.IsActive()) waitAndShowRental.Kill();

		waitAndShowRental = DOTween.Sequence();
		waitAndShowRental.InsertCallback(1f, OnWaitComplete);
	}

	void OnWaitComplete(){
		
		// CarRented sets RentCarLife to GameParam.RentLife, so the window appears only while it is
		// -1.
		if(PlatformController.isVidAdsReady && PlayerProgress.Instance.IsRentReady && PlayerProgress.Instance.progressData.RentCarLife == -1){
			ShowWindow();
		}else{
			FC_Event.OnDisableBlocker();
		}
		// Transition and back key are released on both branches, as in the early return of
		// ShowRent.
		FC_Event.OnHandleUI_ScreenTransition_Hide();
		FC_Event.OnToogleBackKey(true);
	}

	void ShowWindow(){

		FC_Event.OnUpdateCurrentView(Views.VIEW_RENT);
		SpawnRentCar();
		acceptOffer = false;

		if(windowAnimationSeq != null && windowAnimationSeq.IsActive()) windowAnimationSeq.Kill();

		windowAnimationSeq = DOTween.Sequence();
		// Background faders appear first, then the car spot, car, buttons and text, all within
		// 0.15 seconds.
		windowAnimationSeq.InsertCallback( 0f, () => {
			fader_bg1.ShowThis();
		} );

		windowAnimationSeq.InsertCallback( 0.1f, () => {
			fader_bg2.ShowThis();
		} );

		windowAnimationSeq.InsertCallback( 0.12f, () => {
			scale_carSpot.ShowThis();
		} );

		windowAnimationSeq.InsertCallback( 0.13f, () => {
			carParentScaller.ShowThis();
		} );

		windowAnimationSeq.InsertCallback( 0.13f, () => {
			scale_btnNo.ShowThis();
		} );

		windowAnimationSeq.InsertCallback( 0.14f, () => {
			scale_btnYes.ShowThis();
		} );

		windowAnimationSeq.InsertCallback( 0.15f, () => {
			scale_txtName.ShowThis();
		} );

		windowAnimationSeq.InsertCallback( 0.15f, () => {
			scale_txtRentAds.ShowThis();
		} );
	}

	public void HideWindow(){

		FC_AudioController.Instance.OnButtonPress();
		if(!acceptOffer){
			// Logs the decline with the car's numeric id, skipped after the rent button was
			// pressed.
			FC_AnalyticController.Instance.OnAnalytic_T12(PlayerProgress.Instance.GetCarIDNumber(rentCarID),false);
		}
		FC_Event.OnDisableBlocker();
		FC_Event.OnUpdateCurrentView(Views.VIEW_MAIN_GAME);
		PlayerProgress.Instance.ResetRentCarTime ();

		if(windowAnimationSeq != null && windowAnimationSeq.IsActive()) windowAnimationSeq.Kill();

		windowAnimationSeq = DOTween.Sequence();
		// Hides in roughly reverse order of ShowWindow, text and car first, outer background last
		// at 0.2 seconds.
		windowAnimationSeq.InsertCallback( 0f, () => {
			scale_txtName.HideThis();
		} );

		windowAnimationSeq.InsertCallback( 0f, () => {
			scale_txtRentAds.HideThis();
		} );

		windowAnimationSeq.InsertCallback( 0f, () => {
			carParentScaller.HideThis();
		} );

		windowAnimationSeq.InsertCallback( 0.1f, () => {
			scale_carSpot.HideThis();
		} );

		windowAnimationSeq.InsertCallback( 0.1f, () => {
			scale_btnNo.HideThis();
		} );

		windowAnimationSeq.InsertCallback( 0.1f, () => {
			scale_btnYes.HideThis();
		} );

		windowAnimationSeq.InsertCallback( 0.1f, () => {
			fader_bg2.HideThis();
		} );

		windowAnimationSeq.InsertCallback( 0.2f, () => {
			fader_bg1.HideThis();
		} );

		// Destroying the car after the fades keeps it visible while the window animates out.
		windowAnimationSeq.InsertCallback( 0.3f, OnAllWindowHidden );
	}

	void OnAllWindowHidden(){
		if(spawnPoint.childCount > 0 ){
			Destroy(spawnPoint.GetChild(0).gameObject);
		}
	}

	void SpawnRentCar() {
		if(spawnPoint.childCount > 0 ){
			Destroy(spawnPoint.GetChild(0).gameObject);
		}

		FC_PlayerCarMeshCreator clone_YourCar = Instantiate(carPrefab, spawnPoint.position,Quaternion.identity);
		clone_YourCar.transform.SetParent(spawnPoint);
		clone_YourCar.transform.localPosition = Vector3.zero;
		clone_YourCar.transform.localRotation = Quaternion.identity;
		clone_YourCar.transform.localScale = Vector3.one;
		// Draws a fresh random id, which can differ from the one checked in ShowRent but comes
		// from the same pool.
		rentCarID = GetCarID();
		clone_YourCar.SpawnMesh(rentCarID);
		clone_YourCar.SetMaterialToUnLocked();

		txtCarName.text = PlayerProgress.Instance.GetCarName(rentCarID);
		txtRentAds.text = GameParam.RandomRentAds;
	}

	public void RentCar(){
		FC_AudioController.Instance.OnButtonPress();
		FC_AnalyticController.Instance.OnAnalytic_T12(PlayerProgress.Instance.GetCarIDNumber(rentCarID),true);
		acceptOffer = true;
		// CarRented is passed as the callback for the reward ad.
		FC_Event.OnShowRewardAds(CarRented);
	}

	void CarRented(){
		PlatformController.TriggerGPGS("YOUR_GPGS_ACHIEVEMENT_ID");
		FC_AnalyticController.Instance.OnAnalytic_T10("rental");

		// The previous car is saved before SetCurrentCar overwrites CurrentCarID.
		PlayerProgress.Instance.progressData.LastCarID = PlayerProgress.Instance.progressData.CurrentCarID;
		PlayerProgress.Instance.SetCurrentCar(rentCarID );
		PlayerProgress.Instance.progressData.RentCarLife = GameParam.RentLife;
		PlayerProgress.Instance.ResetRentCarTime ();

		FC_Event.OnSpawnPlayerCar();	
		Sequence waitAfterVideo = DOTween.Sequence();
		waitAfterVideo.InsertCallback( 0f, () => {
			FC_Event.OnHandleUI_GameOver_Hide();
		} );

		waitAfterVideo.InsertCallback( 0.3f, () => {
			FC_Event.OnHandleUI_ScreenTransition_Show();
		} );

		// At one second the game resets and the window hides together, after the transition
		// started at 0.3.
		waitAfterVideo.InsertCallback( 1f, () => {
			FC_Event.ResetGame();
		} );

		waitAfterVideo.InsertCallback( 1f, () => {
			HideWindow();
		} );
	}

	string GetCarID(){
		string result = string.Empty;

		List<GameData_CarList> availableCar = new List<GameData_CarList>();

		for(int i = 0 , n = PlayerProgress.Instance.AvailableCars.Count ; i < n; i++){
			// Only Elite or Unique cars not yet unlocked are candidates; the copies carry just the
			// id.
			if(PlayerProgress.Instance.AvailableCars[i].Car_Rarity == GameParam.Elite || PlayerProgress.Instance.AvailableCars[i].Car_Rarity == GameParam.Unique){
				if(!PlayerProgress.Instance.progressData.UnlockedCar.Contains(PlayerProgress.Instance.AvailableCars[i].Car_ID)){
					GameData_CarList temp = new GameData_CarList();
					temp.Car_ID = PlayerProgress.Instance.AvailableCars[i].Car_ID;
					availableCar.Add(temp);
				}
			}
		}

		if(availableCar.Count>0){
			// The int upper bound is exclusive, so with three candidates the index is 0, 1 or 2.
			int randomIndex = UnityEngine.Random.Range(0,availableCar.Count);
			return availableCar[randomIndex].Car_ID;
		}

		return result;
	}
}
