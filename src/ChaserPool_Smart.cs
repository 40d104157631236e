/*
 * Pools FC_ChaserController cars for one chaser type, loaded from Resources by type number.
 * InitChaser also creates an inactive batch up front, sized from GameParam.MaxChaserPerStar at the
 * type's number, so early GetItem calls reuse cars instead of instantiating them. The pool stops
 * every car's engine when the game ends and deactivates every car on reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChaserPool_Smart : MonoBehaviour {
    public CHASER_TYPE mType;
    public FC_ChaserController PoolPrefab;
    public List<FC_ChaserController> PoolList;
    private void OnEnable () {
        FC_Event.OnGameEndedE += FC_Event_OnGameEndedE;
        FC_Event.OnResetGameE += DeactivateAll;
    }

    private void OnDisable () {
        FC_Event.OnGameEndedE -= FC_Event_OnGameEndedE;
        FC_Event.OnResetGameE -= DeactivateAll;
    }

    /// <summary>
    /// The death type is ignored, so every kind of ending stops all cars.
    /// </summary>
    void FC_Event_OnGameEndedE (DEATH_TYPE deathType) {
        StopAllEngine();
    }

    void DeactivateAll () {
        for (int i = 0; i < PoolList.Count; i++) {
            PoolList[i].gameObject.SetActive(false);
        }
    }

    public void InitChaser (int chaser_id) {
        // A number outside the listed types loads the first prefab through the default case but
        // still indexes MaxChaserPerStar with that number.
        mType = (CHASER_TYPE)chaser_id;
        switch (mType) {
            case CHASER_TYPE.AMBULANCE:
            PoolPrefab = (Resources.Load("_EnemyCarPrefabs/_Chaser_01_Ambulance") as GameObject).GetComponent<FC_ChaserController>();
            break;
            
            case CHASER_TYPE.SATPOL_PP:
            PoolPrefab = (Resources.Load("_EnemyCarPrefabs/_Chaser_02_SatpolPP") as GameObject).GetComponent<FC_ChaserController>();
            break;
            
            case CHASER_TYPE.POLICE_WHITE:
            PoolPrefab = (Resources.Load("_EnemyCarPrefabs/_Chaser_03_Police_White") as GameObject).GetComponent<FC_ChaserController>();
            break;

            case CHASER_TYPE.POLICE_GRAY:
            PoolPrefab = (Resources.Load("_EnemyCarPrefabs/_Chaser_04_Police_Brown") as GameObject).GetComponent<FC_ChaserController>();
            break;

            case CHASER_TYPE.BARACUDA:
            PoolPrefab = (Resources.Load("_EnemyCarPrefabs/_Chaser_05_Baracuda") as GameObject).GetComponent<FC_ChaserController>();
            break;

            case CHASER_TYPE.ANOA:
            PoolPrefab = (Resources.Load("_EnemyCarPrefabs/_Chaser_06_Anoa") as GameObject).GetComponent<FC_ChaserController>();
            break;

            case CHASER_TYPE.ZEUS:
            PoolPrefab = (Resources.Load("_EnemyCarPrefabs/_Chaser_07_Zeus") as GameObject).GetComponent<FC_ChaserController>();
            break;

            default:
            PoolPrefab = (Resources.Load("_EnemyCarPrefabs/_Chaser_01_Ambulance") as GameObject).GetComponent<FC_ChaserController>();
            break;
        }
        
        // If the entry for this type is 3, three clones are made; an entry of 0 makes none and
        // leaves all spawning to SpawnNewItem.
        int prewarmCount = GameParam.MaxChaserPerStar[(int)mType];
        
        for (int i = 0; i < prewarmCount; i++) {
            FC_ChaserController clone = Instantiate(PoolPrefab, new Vector3(100, 1, 100), Quaternion.identity);
            // Deactivated at once so GetItem sees them as free; they sit at the pool's origin and
            // carry the type name.
            clone.gameObject.SetActive(false);
            clone.transform.SetParent(transform);
            clone.transform.localPosition = Vector3.zero;
            clone.name = mType.ToString();
            PoolList.Add(clone);
        }
    }

    public FC_ChaserController GetItem () {
        for (int i = 0; i < PoolList.Count; i++) {
            if (!PoolList[i].gameObject.activeInHierarchy) {
                PoolList[i].gameObject.SetActive(true);
                return PoolList[i];
            }
        }
        // Beyond the prewarmed batch, cars are made on demand and keep Unity's default clone name.
        return SpawnNewItem();
    }

    private FC_ChaserController SpawnNewItem () {
        FC_ChaserController clone = Instantiate(PoolPrefab, new Vector3(100, 1, 100), Quaternion.identity);
        clone.transform.SetParent(transform);
        PoolList.Add(clone);
        return clone;
    }

    public int GetTotalActiveItem () {
        int total_active = 0;
        for (int i = 0; i < PoolList.Count; i++) {
            // Prewarmed cars are inactive and are not counted until handed out.
            if (PoolList[i].gameObject.activeInHierarchy) {
                total_active++;
            }
        }
        return total_active;
    }

    public void StopAllEngine () {
        for (int i = 0; i < PoolList.Count; i++) {
            PoolList[i].StopEngine();
        }
    }
}
