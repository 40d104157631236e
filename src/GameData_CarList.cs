using System;

/// <summary>
/// One entry of the car list (src/Data/cars.json, or the platform's copy).
/// </summary>
[Serializable]
public class GameData_CarList
{
	public string Car_ID;
	public string Car_Name;
	/// <summary>
	/// GameParam.Casual, Unique or Elite.
	/// </summary>
	public string Car_Rarity;
	public CAR_UNLOCK_CASE Car_Unlock_Case;
	public string Android_ID;
	public string IOS_ID;
	public string REDIRECT_URL;
}
