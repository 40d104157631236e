using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Gives each car's driving values from the car list data file.
/// </summary>
public class FC_GameCarData : MonoBehaviour
{
	public static FC_GameCarData Instance;

	public TextAsset json_CarData;
	private List<GameCarData> carDataList;

	void Awake()
	{
		Instance = this;
		carDataList = JsonConvert.DeserializeObject<List<GameCarData>>(json_CarData.text);
	}

	public GameCarData GetCarData_OnCarID(string car_id)
	{
		return carDataList.Find(data => data.Car_ID == car_id);
	}
}
