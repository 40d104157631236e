/*
 * Keeps the player's saved progress as a singleton. A PlayerProgress_Data record is loaded at
 * Start, written as JSON to ObscuredPrefs after changes, and read by other scripts through
 * Instance. Loading also builds the list of available cars from one of several sources and unlocks
 * the default and free cars. Free-coin and rental-car countdowns share one login stamp: each
 * SetRewardTime or reset subtracts the time since that stamp, then moves it. Purchases, car
 * selection and settings toggles save at once.
 */
using RSG;
using Newtonsoft.Json;
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerProgress : MonoBehaviour {

	#region Singleton
	public static PlayerProgress Instance;
	#endregion

	#region Local Variables
	/// <summary>
	/// When set, LoadData discards saved prefs and starts from a fresh record on every launch.
	/// </summary>
	public bool isAlwaysNewData;
	private string json_SaveData;
	public ObscuredBool isTTCoreInit = false;

	#endregion 

	#region 	Set Up Debug
	public TextAsset json_Debug_AvaialbleCar;
	public TextAsset json_Debug_ALLCar;
	public PlayerProgress_Data progressData;
	public List<GameData_CarList> AvailableCars;
	#endregion

	#region Periodic reward ads
	/// <summary>
	/// Bounds for GetRewardCoins; the int overload of Random.Range excludes the max, so rewards run
	/// from 20 to 29.
	/// </summary>
	private int minAdsCoin = 20;
	private int maxAdsCoin = 30;
	#endregion

	public ObscuredInt LastScore = 0;

	/// <summary>
	/// These readiness flags are not saved; they are rebuilt from the saved countdowns whenever the
	/// reward and rent methods run.
	/// </summary>
	private ObscuredBool isMoneyReady = false;
	private ObscuredBool isRentCarReady = false;


	void Awake()
	{
		Instance = this;
	}

	void OnApplicationPause(bool paused)
	{
		// On the splash scene, the countdowns are not advanced and no notification is scheduled.
		if (SceneManager.GetActiveScene ().name != "00_SplashScreen") {
			if (paused) {
				SetRewardTime (true);
			}
		}
	}

	void OnApplicationQuit()
	{
		if (SceneManager.GetActiveScene ().name != "00_SplashScreen") {
			SetRewardTime (true);
		}
	}

	// Use this for initialization
	void Start () {
		LoadData ();
	}
	/// <summary>
	/// Takes one of three paths: a forced fresh record, an existing save, or a first run with no
	/// save. Each path ends with AvailableCars filled and the record written back.
	/// </summary>
	public void LoadData()
	{
		if (isAlwaysNewData)
		{
			progressData = new PlayerProgress_Data();
			LoadCars();
			progressData.CurrentCarID = GameParam.DEFAULT_CAR_ID;
			// LoadCars has already saved through its unlocks, so wiping the prefs here and saving
			// again leaves only the fresh record stored.
			ObscuredPrefs.DeleteAll ();
			SaveData();
		}
		else
		{
			//old data exist
			if( ObscuredPrefs.HasKey ("json_SaveData"))
			{
				json_SaveData = ObscuredPrefs.GetString ("json_SaveData");
				Instance.progressData = JsonConvert.DeserializeObject<PlayerProgress_Data>(json_SaveData);

				LoadCars();

				// A stamp means the countdowns can advance by elapsed time; without one,
				// ResetFreeMoney starts the next free-coin wait.
				if (Instance.progressData.LastTimeLogin != string.Empty) {
					SetRewardTime (false);
				}
				else
				{
					ResetFreeMoney ();
				}
				Instance.SaveData();
			}
			else
			{
				//first time play and no data
				progressData = new PlayerProgress_Data();

				// The default car is unlocked before the car list loads, so it is owned even if
				// the list does not contain it.
				string carID = GameParam.DEFAULT_CAR_ID;

				progressData.CurrentCarID = carID;
				UnlockCar (carID);
				SaveData();

				LoadCars();
			}
		}
	}
		
	/// <summary>
	/// Unlocks the default car plus every car whose unlock case is FREE_UNLOCK; UnlockCar skips
	/// cars already owned, so repeated loads add nothing.
	/// </summary>
	private void UnlockDefaultCar()
	{
		UnlockCar (GameParam.DEFAULT_CAR_ID);
		for (int i = 0; i < AvailableCars.Count; i++) {
			if (AvailableCars [i].Car_Unlock_Case == CAR_UNLOCK_CASE.FREE_UNLOCK) {
				UnlockCar (AvailableCars [i].Car_ID);
			}
		}
	}

	private void LoadCars()
	{
		// Cheat mode uses the bundled all-cars list and does not store it. Otherwise the sources
		// are tried in order: platform data, the list kept in the save, then the bundled list.
		if (PlayerDebugMode.Instance.isCheatEnabled)
		{
			AvailableCars = JsonConvert.DeserializeObject<List<GameData_CarList>>(json_Debug_ALLCar.ToString());
		}
		else
		{
			if(PlatformController.GetCarData != string.Empty)
			{
				AvailableCars = JsonConvert.DeserializeObject<List<GameData_CarList>>(PlatformController.GetCarData);
			}
			else if(progressData.AvailableCar != string.Empty)
			{
				AvailableCars = JsonConvert.DeserializeObject<List<GameData_CarList>>(progressData.AvailableCar);	
			}
			else
			{
				AvailableCars = JsonConvert.DeserializeObject<List<GameData_CarList>>(json_Debug_AvaialbleCar.ToString());
			}
			// The chosen list is kept in the save, so a later load without platform data reuses
			// it.
			progressData.AvailableCar = JsonConvert.SerializeObject (AvailableCars);
		}
			
		UnlockDefaultCar ();
	}

	public void SaveData()
	{
		json_SaveData = JsonConvert.SerializeObject(progressData);
		ObscuredPrefs.SetString ("json_SaveData", json_SaveData);
		ObscuredPrefs.Save ();
	}

	/// <summary>
	/// Duplicates are ignored. A new unlock raises OnCarUnlock and saves, so unlocking in a loop
	/// saves once per new car.
	/// </summary>
	public void UnlockCar(string car_id)
	{
		if (!progressData.UnlockedCar.Contains(car_id))
		{
			progressData.UnlockedCar.Add (car_id);

			FC_Event.OnCarUnlock (car_id);

			Debug.Log("Unlock Car = "+car_id + "|-");
			SaveData();
		}
	}

	/// <summary>
	/// Unlike UnlockCar, this raises no unlock events and saves only once at the end.
	/// </summary>
	public void UnlockAllCar()
	{
		for (int i = 0; i < AvailableCars.Count; i++) {
			if (!progressData.UnlockedCar.Contains (AvailableCars [i].Car_ID)) {
				progressData.UnlockedCar.Add (AvailableCars [i].Car_ID);
			}
		}

		SaveData();
	}

	private void DebugUnlockedCar()
	{
		for (int i = 0; i < progressData.UnlockedCar.Count; i++) {
			Debug.Log ("Car Unlock ID= " + progressData.UnlockedCar [i] + "|-");
			Debug.Log ("Car Unlock Name= " + GetCarName (progressData.UnlockedCar [i])+"|-");
		}
	}

	#region IAP Restore Purchased
	public void RestorePurchase(List<string> carsID)
	{
		string carID = string.Empty;
		for (int i = 0; i < carsID.Count; i++) {
			Debug.Log ("IDCar = "+carsID[i]);
			carID = carsID [i];
			// Strips a fixed prefix from each product id before mapping it to a car.
			carID = carID.Replace ("com.smashydashy.", string.Empty);
			carID = GetCarID (carID);
			Debug.Log ("IDCar Temp = " + carID);
			if (carID != string.Empty) {
				UnlockCar (carID);
			}
		}

		DebugUnlockedCar ();

	}

	/// <summary>
	/// Turns '.' into '_' and every 'c' into 'C', so "car.3" becomes "Car_3". The loop tests the
	/// raw input against Car_ID and, on a match, returns that car's Car_Name instead.
	/// </summary>
	private string GetCarID(string carID)
	{
		string tempID = string.Empty;
		tempID = carID.Replace('.','_');
		tempID = tempID.Replace('c','C');

		for (int i = 0; i < AvailableCars.Count; i++) {
			if (AvailableCars [i].Car_ID == carID) {
				tempID = AvailableCars [i].Car_Name;
				break;
			}
		}

		return tempID;

	}

	/// <summary>
	/// Returns the display name with underscores as spaces, so "A_B" becomes "A B"; an unknown id
	/// gives an empty string.
	/// </summary>
	public string GetCarName(string carID)
	{
		string carName = string.Empty;

		for (int i = 0; i < AvailableCars.Count; i++) {
			if (AvailableCars [i].Car_ID == carID) {
				carName = AvailableCars [i].Car_Name;
				break;
			}
		}

		carName = carName.Replace ('_', ' ');
		return carName;

	}

	public string GetCurrentCarName()
	{
		string carName = string.Empty;

		for (int i = 0; i < AvailableCars.Count; i++) {
			if (AvailableCars [i].Car_ID == progressData.CurrentCarID) {
				carName = AvailableCars [i].Car_Name;
				break;
			}
		}
			
		carName = carName.Replace ('_', ' ');
		return carName;
	}

	#endregion
		
	public void SetCurrentCar(string car_id)
	{
		progressData.RentCarLife = -1;
		progressData.CurrentCarID = car_id;
		SaveData ();
	}

	public void SetHighScore()
	{
		if (LastScore > progressData.HighScore) {
			progressData.HighScore = LastScore;
			SaveData ();
		}
	}

	/// <summary>
	/// With no matching id, the result is a new default GameData_CarList, not null.
	/// </summary>
	public GameData_CarList GetCarDataOnID(string car_id)
	{
		GameData_CarList carData = new GameData_CarList();

		for (int i = 0; i < AvailableCars.Count; i++) {
			if (AvailableCars [i].Car_ID == car_id) {
				carData = AvailableCars [i];
				break;
			}
		}

		return carData;
	}

	public int GetCurrentCarID()
	{
		return GetCarIDNumber (progressData.CurrentCarID);
	}

	public int GetCarIDNumber(string car_id)
	{
		// "Car_12" gives 12; int.Parse throws if anything other than digits is left after removing
		// "Car_".
		return int.Parse (car_id.Replace ("Car_", string.Empty));
	}

	/// <summary>
	/// Lowercases the id and turns underscores into dots, so "Car_5" becomes "car.5".
	/// </summary>
	public string GetCurrentCarID_IAP(string car_id)
	{
		string tempID = string.Empty;
		tempID = car_id.ToLower ();
		if (tempID.Contains ("_")) {
			tempID = tempID.Replace ("_", ".");
			tempID = tempID.ToLower ();
		}

		return tempID;
	}

	#region Settings In Game
	public void ToggleSound()
	{
		// The flag flips before the event, so listeners such as the engine sound read the new
		// value.
		progressData.isUseSound = !progressData.isUseSound;
		SaveData ();
		FC_Event.OnUpdate_Setting_Sound ();
	}

	public void ToggleShadow()
	{
		progressData.isUseShadow = !progressData.isUseShadow;
		SaveData ();
		FC_Event.OnUpdate_Setting_Shadow ();
	}
	#endregion

	#region Money
	public void AddMoney(int deltaMoney = 0)
	{
		// Zero or negative amounts change nothing and skip the save, so the default argument makes
		// a call a no-op.
		if (deltaMoney <= 0)
			return;
		
		progressData.CurrentMoney += deltaMoney;
		SaveData();
	}

	public void SubstractMoney()
	{
		// Deducts one GachaPrice and reports the spend to analytics before saving.
		progressData.CurrentMoney -= GameParam.GachaPrice;
		FC_AnalyticController.Instance.OnAnalytic_T05 ("Spend", GameParam.GachaPrice, "gatcha");
		SaveData();
	}

	public int GetCurrentMoney
	{
		get
		{
			return progressData.CurrentMoney;
		}
	}

	public bool IsCanBuyGacha
	{
		get
		{
			if (progressData.CurrentMoney >= GameParam.GachaPrice)
				return true;
			else
				return false;
		}
	}

	#endregion

	#region Free Money
	public bool isFreeMoneyReady
	{
		get
		{
			return isMoneyReady;
		}
	}

	public string getTimeLeft
	{
		get
		{
			string timeLeft = string.Empty;
			// Formats LeftTime seconds as mm:ss; 125 gives 2 and 5, shown as "02:05".
			int minutes = (int) Mathf.Floor( (float)progressData.LeftTime / 60);
			int seconds = (int) Mathf.Floor( (float)progressData.LeftTime % 60);

			timeLeft = string.Format ("{0}:{1}", minutes.ToString ("D2"), seconds.ToString ("D2"));

			return timeLeft;
		}
	}

	public int GetRewardCoins
	{
		get
		{
			return UnityEngine.Random.Range (minAdsCoin, maxAdsCoin);
		}
	}


	public void SetRewardTime(bool createNotif)
	{
		// Parses the stamp that DateTime.Now.ToString() wrote; LoadData only calls this when the
		// stamp is not empty.
		DateTime lastLogin = DateTime.Parse(progressData.LastTimeLogin);
		DateTime now = DateTime.Now;

		// Both countdowns lose the same interval, and the stamp moves, so the next call measures
		// only the time after this one. Ready coins keep a LeftTime of 0.
		double timeInterval = (now - lastLogin).TotalSeconds;

		//check rent car time
		UpdateRentCarTime (timeInterval);

		// With LeftTime 300 and 120 s elapsed, 180 remain and coins are not ready; with 400 s
		// elapsed, LeftTime becomes 0 and coins are ready.
		if (timeInterval < progressData.LeftTime)
		{
			progressData.LeftTime -= timeInterval;
			progressData.LastTimeLogin = System.DateTime.Now.ToString ();

			isMoneyReady = false;

			if (createNotif)
			{
				FC_Event.OnCreateLocalNotif ((float)progressData.LeftTime);
			}

		}
		else
		{
			progressData.LeftTime = 0;
			progressData.LastTimeLogin = System.DateTime.Now.ToString ();
			isMoneyReady = true;
		}

		SaveData ();
	}

	public void ResetFreeMoney()
	{
		// Each reset uses the next PeriodicTime entry in minutes and advances the index. Once past
		// the end, the index is clamped to the last entry, so the final wait repeats.
		if (progressData.periodicIndex < GameParam.PeriodicTime.Length) {

			progressData.LeftTime = GameParam.PeriodicTime [progressData.periodicIndex] * 60;
			progressData.periodicIndex++;

		} else {
			progressData.periodicIndex = GameParam.PeriodicTime.Length - 1;
			progressData.LeftTime = GameParam.PeriodicTime [progressData.periodicIndex] * 60;
		}

		// The rent timer loses the time since the last stamp before the stamp moves (an empty
		// stamp, as LoadData allows, has no time to measure).
		if (progressData.LastTimeLogin != string.Empty) {
			UpdateRentCarTime ((DateTime.Now - DateTime.Parse (progressData.LastTimeLogin)).TotalSeconds);
		}
		progressData.LastTimeLogin = System.DateTime.Now.ToString ();
		isMoneyReady = false;

		SaveData ();
	}
	#endregion

	#region Rent CAR
	public bool IsRentReady
	{
		get
		{
			return isRentCarReady;
		}

	}

	public void UpdateRentCarTime(double timeInterval)
	{
		// With RentCarTimer 600 and 100 s elapsed, 500 remain and the rental is not ready.
		if (timeInterval < progressData.RentCarTimer)
		{
			progressData.RentCarTimer -= timeInterval;
			isRentCarReady = false;
		}
		else
		{
			// Kept at 0 once ready, so a later, shorter interval does not make it pending again.
			progressData.RentCarTimer = 0;
			isRentCarReady = true;
		}			
	}

	public void ResetRentCarTime()
	{
		// The free-coin countdown first loses the time since the last stamp. Minutes to seconds.
		// Also moves the stamp shared with free coins, so both countdowns are next measured from here.
		SetRewardTime (false);
		progressData.RentCarTimer = GameParam.RentTime * 60;
		progressData.LastTimeLogin = System.DateTime.Now.ToString ();
		isRentCarReady = false;

		SaveData ();
	}
	#endregion
}
