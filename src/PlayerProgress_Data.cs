/*
 * Holds the serializable save record that PlayerProgress turns into JSON. Json.NET writes public
 * fields and public properties, so the private Obscured* fields are saved through their
 * properties, which convert implicitly to plain values. Money, the login stamp and the countdowns
 * are kept in these obscured fields in memory.
 */
using System;
using System.Collections.Generic;
using RSG;
using Newtonsoft.Json;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class PlayerProgress_Data
{
	#region local variables 
	public int HighScore;

	public bool isUseSound;
	public bool isUseShadow;
	public bool isFirstLogin;
	public bool isLoginGPGS;

	public bool isFirstTimeRun;
	#endregion


	/// <summary>
	/// Indexes GameParam.PeriodicTime for the next free-coin wait; ResetFreeMoney advances and
	/// clamps it.
	/// </summary>
	public int periodicIndex;

	/// <summary>
	/// Car id selected
	/// </summary>
	private ObscuredString currentCarID;
	//bottom UI currency
	private ObscuredInt currentMoney;
	public List<string> UnlockedCar;

	#region free reward ads
	private ObscuredString lastTimeLogin;
	private ObscuredDouble leftTime;
	#endregion

	private ObscuredString lastCarID;
	private ObscuredInt rentCarLife;
	private ObscuredDouble rentCarTimer;

	/// <summary>
	/// json
	/// </summary>
	private ObscuredString availableCar;

	#region constructor
	/// <summary>
	/// Sets defaults for a first run. Json.NET also runs this before filling in saved values, so
	/// members missing from an older save keep these.
	/// </summary>
	public PlayerProgress_Data()
	{
		periodicIndex = 0;
		LeftTime = 0;
		isUseSound = true;
		isUseShadow = false;
		// Starting with a stamp of now means a fresh record never carries the empty stamp that
		// LoadData sends to ResetFreeMoney.
		LastTimeLogin = System.DateTime.Now.ToString();
		CurrentMoney = 100;

		// -1 is the same value that SetCurrentCar writes when a car is chosen.
		RentCarLife = -1;
		RentCarTimer = 2; //2 seconds
		// An empty list tells LoadCars to fall back to the bundled car list.
		availableCar = string.Empty;

		isFirstLogin = false;
		isLoginGPGS = true;
		isFirstTimeRun = true;

		UnlockedCar = new List<string>();
	}

	public string CurrentCarID {
		get { 
			return currentCarID;
		}
		set { 
			currentCarID = value;
		}
	}

	public int CurrentMoney {
		get { 
			return currentMoney;
		}
		set { 
			currentMoney = value;
		}
	}
		
	public string LastTimeLogin {
		get { 
			return lastTimeLogin;
		}
		set { 
			lastTimeLogin = value;
		}
	}

	public double LeftTime {
		get { 
			return leftTime;
		}
		set { 
			leftTime = value;
		}
	}

	public string LastCarID {
		get { 
			return lastCarID;
		}
		set { 
			lastCarID = value;
		}
	}

	public int RentCarLife {
		get { 
			return rentCarLife;
		}
		set { 
			rentCarLife = value;
		}
	}

	public double RentCarTimer {
		get { 
			return rentCarTimer;
		}
		set { 
			rentCarTimer = value;
		}
	}

	public string AvailableCar {
		get { 
			return availableCar;
		}
		set { 
			availableCar = value;
		}
	}
	#endregion
}
