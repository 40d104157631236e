/*
 * Spawns AI_CarChaser cars around the tank and keeps their number at a cap tied to the chase star
 * level. Start gives each pool its index as the chaser type, and star n draws from pool n-1 with
 * cap GameParam.MaxChaserPerStar[n-1]. The game-start, star-up and chaser-out events set the cap
 * and top up the count, and the game-end event stops every engine.
 */
using UnityEngine;
using DG.Tweening;

public class FC_ChaserControllerDumb : MonoBehaviour {

	public bool isHaveEnemies;
	public int currentStar;
	public int maxChaserCar;

	public ChaserPool[] ChaserList;

	Sequence waitForUpdateChaser;

	private void OnEnable () {
        FC_Event.OnGameStartedE += HandleOnStartEnemySpawnerEngineE;
		FC_Event.OnGameEndedE += HandleOnStopEnemySpawnerEngineE;
		FC_Event.OnChaseStarRankUpE += HandleOnChaseStarUpE;
		FC_Event.OnChaserOutE += HandleOnChaserOutE;
	}

	private void OnDisable () {
        FC_Event.OnGameStartedE -= HandleOnStartEnemySpawnerEngineE;
		FC_Event.OnGameEndedE -= HandleOnStopEnemySpawnerEngineE;
		FC_Event.OnChaseStarRankUpE -= HandleOnChaseStarUpE;
		FC_Event.OnChaserOutE -= HandleOnChaserOutE;
	}

	void HandleOnStartEnemySpawnerEngineE ()
	{
		_StartChaser();
	}

	void HandleOnStopEnemySpawnerEngineE (DEATH_TYPE death_type)
	{
		_StopChaser();
	}

	void Start () {
		for (int i = 0; i < ChaserList.Length; i++) {
			ChaserList[i].InitChaser(i);
		}
	}

	void _StartChaser(){
		if(isHaveEnemies){
			currentStar = 1;
			maxChaserCar = GameParam.MaxChaserPerStar[currentStar - 1];
            for (int i = 0; i < maxChaserCar; i++)
			{
				SpawnNewChaser();
			}
		}
	}

	void _StopChaser () {
        for (int i = 0; i < ChaserList.Length; i++)
		{
			ChaserList[i].StopAllEngine();
		}
	}

	void HandleOnChaseStarUpE (int newStar) {
		// Stars above 7 leave the level and cap unchanged.
		if (newStar <= 7) {
			currentStar = newStar;
			maxChaserCar = GameParam.MaxChaserPerStar[currentStar - 1];
			UpdateChaser();
		}
	}

	void HandleOnChaserOutE () {
		// Restarting the 0.5 s wait merges several cars leaving at once into a single top-up.
		if (waitForUpdateChaser != null && waitForUpdateChaser.IsActive()) {
			waitForUpdateChaser.Kill(false);
		}
		waitForUpdateChaser = DOTween.Sequence();
		waitForUpdateChaser.InsertCallback(0.5f, UpdateChaser);
	}

	int CountTotalChaser () {
		int total = 0;
		for (int i = 0; i < ChaserList.Length; i++) {
			total += ChaserList[i].GetTotalActiveItem();
		}
		return total;
	}
	void UpdateChaser(){
		if (CountTotalChaser() < maxChaserCar && isHaveEnemies) {
			// The count spans all pools, so cars from an earlier star still fill the cap; with a
			// cap of 4 and 1 active car, 3 spawn from the current star's pool.
			int total_spawn = maxChaserCar - CountTotalChaser();
			for (int i = 0; i < total_spawn; i++) {
				SpawnNewChaser();
			}
		}
	}

	void SpawnNewChaser () {
		AI_CarChaser newAiChaser = ChaserList[currentStar - 1].GetItem();
		newAiChaser.SetTarget(FC_Controller.Instance.mTankController.transform);
		newAiChaser.StartEngine();
	}
	
}
