/*
 * Builds and manages a row of car preview objects under this transform, one per entry in the
 * player's available car list. Each car is instantiated from a prefab, given a mesh by id, tinted
 * locked or unlocked from the player's unlocked list, then laid out along local X. Car data is
 * read from the progress singleton on enable, and an unlock event retints the matching spawned
 * car.
 */
using UnityEngine;
using System.Collections.Generic;

public class FC_PlayerCarSorter : MonoBehaviour {
	public FC_PlayerCarMeshCreator carPrefab;
	public float XOffset;
	public bool isLockAll;

	public List<FC_PlayerCarMeshCreator> carList;
	public List<string> UnlockedCar;

	public TextAsset json_CarData;
	public List<GameData_CarList> CarDataList;

	void OnEnable(){
		GetLocalData();
		FC_Event.OnCarUnlockE += HandleOnCarUnlockE;
	}

	private void OnDisable(){
		FC_Event.OnCarUnlockE -= HandleOnCarUnlockE;
	}
	/// <summary>
	/// Only the first car whose id matches is retinted; an id with no spawned car changes nothing.
	/// </summary>
	void HandleOnCarUnlockE (string car_id)
	{
		for(int i = 0 ; i < carList.Count; i++){
			if(carList[i].currentCarID == car_id){
				carList[i].SetMaterialToUnLocked();
				break;
			}
		}
	}

	public void GetLocalData(){
		CarDataList = PlayerProgress.Instance.AvailableCars;
		UnlockedCar = PlayerProgress.Instance.progressData.UnlockedCar;
	}

	/// <summary>
	/// Tints every car unlocked regardless of progress, and reads the list cached by GetLocalData,
	/// so OnEnable must have run first.
	/// </summary>
	public void SpawnAllCar(){

		for(int i = 0 ; i < CarDataList.Count ; i++){
			FC_PlayerCarMeshCreator clone = Instantiate(carPrefab, this.transform.position,Quaternion.identity);
			clone.transform.SetParent(this.transform);
			clone.transform.localPosition = Vector3.zero;
			clone.transform.localRotation = Quaternion.identity;
			clone.name = CarDataList[i].Car_ID;
			carList.Add(clone);
			carList[i].SpawnMesh(CarDataList[i].Car_ID);
			carList[i].SetMaterialToUnLocked();
		}
		SortPosition();
	}

	public void SpawnAvailableCar(){
		for(int i = 0 ; i < PlayerProgress.Instance.AvailableCars.Count ; i++){
			FC_PlayerCarMeshCreator clone = Instantiate(carPrefab, this.transform.position, Quaternion.identity);
			clone.transform.SetParent(this.transform);
			clone.transform.localPosition = Vector3.zero;
			clone.transform.localRotation = Quaternion.identity;
			// carList[i] addresses the clone just added only when carList is empty on entry, as
			// after DeleteAll.
			carList.Add(clone);
			carList[i].SpawnMesh(PlayerProgress.Instance.AvailableCars[i].Car_ID);
			if(PlayerProgress.Instance.progressData.UnlockedCar.Contains(PlayerProgress.Instance.AvailableCars[i].Car_ID)){
				carList[i].SetMaterialToUnLocked();
			}else{
				carList[i].SetMaterialToLocked();
			}
			carList[i].name = PlayerProgress.Instance.AvailableCars[i].Car_ID ;
		}
		SortPosition();
	}

	public void RefreshMaterial(){
		if(PlayerProgress.Instance == null) return;
		Debug.LogWarning("<color=yellow> Refresh List Car Material </color>");
		for(int i = 0 ; i < carList.Count ; i++){
			// Pairs each spawned car with the available car at the same index, so both lists must
			// keep spawn order.
			if(PlayerProgress.Instance.progressData.UnlockedCar.Contains(PlayerProgress.Instance.AvailableCars[i].Car_ID)){
				carList[i].SetMaterialToUnLocked();
			}else{
				carList[i].SetMaterialToLocked();
			}
		}
	}

	/// <summary>
	/// Throws if no cars are spawned; after SortPosition it gives (n-1) times XOffset for n cars.
	/// </summary>
	public float getLastXPost(){
		return carList[carList.Count-1].transform.localPosition.x;
	}

	public void SortPosition(){
		for(int i = 0 ; i < carList.Count; i++){
			// With XOffset 3, cars land at x = 0, 3, 6 in list order.
			carList[i].transform.localPosition = new Vector3(i * XOffset, 0f, 0f);
		}
	}

	public void DeleteAll(){
		for(int i = 0 ; i < carList.Count; i++){
			// DestroyImmediate removes each object at once, before the list is replaced.
			DestroyImmediate(carList[i].gameObject);
		}
		carList = new List<FC_PlayerCarMeshCreator>();
	}

	public void LockAllMaterial(){
		for(int i = 0 ; i < carList.Count; i++){
			carList[i].SetMaterialToLocked();
		}
	}

	public void UnlockAllMaterial(){
		for(int i = 0 ; i < carList.Count; i++){
			carList[i].SetMaterialToUnLocked();
		}
	}

	public float carPos(string car_id){
		// Returns -100 when no spawned car has the id.
		float result = -100f;
		for (int i = 0; i < carList.Count; i++) {
			if(carList[i].currentCarID == car_id){
				result = carList[i].transform.localPosition.x;
				break;
			}
		}
		return result;
	}
}
