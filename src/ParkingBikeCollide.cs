/*
 * Fires the parking bike achievement once per game, on the first collision with a player-tagged
 * collider, re-armed when the game resets.
 */
using UnityEngine;

public class ParkingBikeCollide : MonoBehaviour {

	public bool isHit;

	void Start() {
		isHit = false;
	}

	void OnEnable(){
		FC_Event.OnResetGameE += FC_Event_OnResetGameE;
	}

	void OnDisable(){
		FC_Event.OnResetGameE -= FC_Event_OnResetGameE;
	}

	void FC_Event_OnResetGameE ()
	{
		isHit = false;
	}

	void OnCollisionEnter(Collision other) {
		if(other.collider.tag == GameParam.TAG_PLAYER && !isHit){
			isHit = true;
			FC_AchievementController.Instance.AchievementTrigger("parking_bike");
		}
	}
}
