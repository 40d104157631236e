/*
 * Keeps a reusable set of AI_CarChaser cars for one chaser type. InitChaser picks the prefab from
 * Resources by type number, and GetItem either reactivates the first inactive car or instantiates
 * a new one. The reset event deactivates every car. InitChaser has to run before the pool can
 * grow, because SpawnNewItem clones PoolPrefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChaserPool : MonoBehaviour {
    [HideInInspector] public CHASER_TYPE mType;
    [HideInInspector] public AI_CarChaser PoolPrefab;
    [HideInInspector] public List<AI_CarChaser> PoolList;
    private void OnEnable () {
        FC_Event.OnResetGameE += DeactivateAll;
    }

    private void OnDisable () {
        FC_Event.OnResetGameE -= DeactivateAll;
    }

    void DeactivateAll () {
        for (int i = 0; i < PoolList.Count; i++) {
            PoolList[i].gameObject.SetActive(false);
        }
    }

    public void InitChaser (int chaser_id) {
        // Ids outside the listed types fall to the default case and load the first prefab; if a
        // path loads nothing, the GetComponent call throws.
        mType = (CHASER_TYPE)chaser_id;
        switch (mType) {
            case CHASER_TYPE.AMBULANCE:
            PoolPrefab = (Resources.Load("_ChaserCar/_Chaser_01_Ambulance") as GameObject).GetComponent<AI_CarChaser>();
            break;
            
            case CHASER_TYPE.SATPOL_PP:
            PoolPrefab = (Resources.Load("_ChaserCar/_Chaser_02_SatpolPP") as GameObject).GetComponent<AI_CarChaser>();
            break;
            
            case CHASER_TYPE.POLICE_WHITE:
            PoolPrefab = (Resources.Load("_ChaserCar/_Chaser_03_Police_White") as GameObject).GetComponent<AI_CarChaser>();
            break;

            case CHASER_TYPE.POLICE_GRAY:
            PoolPrefab = (Resources.Load("_ChaserCar/_Chaser_04_Police_Brown") as GameObject).GetComponent<AI_CarChaser>();
            break;

            case CHASER_TYPE.BARACUDA:
            PoolPrefab = (Resources.Load("_ChaserCar/_Chaser_05_Baracuda") as GameObject).GetComponent<AI_CarChaser>();
            break;

            case CHASER_TYPE.ANOA:
            PoolPrefab = (Resources.Load("_ChaserCar/_Chaser_06_Anoa") as GameObject).GetComponent<AI_CarChaser>();
            break;

            case CHASER_TYPE.ZEUS:
            PoolPrefab = (Resources.Load("_ChaserCar/_Chaser_07_Zeus") as GameObject).GetComponent<AI_CarChaser>();
            break;

            default:
            PoolPrefab = (Resources.Load("_ChaserCar/_Chaser_01_Ambulance") as GameObject).GetComponent<AI_CarChaser>();
            break;
        }
       
    }

     public AI_CarChaser GetItem () {
        for (int i = 0; i < PoolList.Count; i++) {
            // Any inactive car counts as free, so cars that deactivated themselves on leaving the
            // chase are reused here.
            if (!PoolList[i].gameObject.activeInHierarchy) {
                PoolList[i].gameObject.SetActive(true);
                return PoolList[i];
            }
        }
        return SpawnNewItem();
    }

    private AI_CarChaser SpawnNewItem () {
        // New cars stay active, so the caller gets a live car either way; StartEngine moves it
        // next to its target.
        AI_CarChaser clone = Instantiate(PoolPrefab, new Vector3(100, 1, 100), Quaternion.identity);
        clone.transform.SetParent(transform);
        PoolList.Add(clone);
        return clone;
    }

    public int GetTotalActiveItem () {
        int total_active = 0;
        for (int i = 0; i < PoolList.Count; i++) {
            // activeInHierarchy is also false while this pool's own object is inactive, and then
            // the count is zero.
            if (PoolList[i].gameObject.activeInHierarchy) {
                total_active++;
            }
        }
        return total_active;
    }

    public void StopAllEngine () {
        // Inactive cars are stopped too, which only sets their wheels and chase flag.
        for (int i = 0; i < PoolList.Count; i++) {
            PoolList[i].StopEngine();
        }
    }
}
