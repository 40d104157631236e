/*
 * Makes an object hover toward the tank at a fixed height of 3. Each time it is enabled it is
 * placed 5 to 15 units away on x and z, and it stops approaching within desiredDistance. The reset
 * event clears the target, which leaves the object where it is.
 */
using UnityEngine;
using DG.Tweening;

public class FC_Chase_Follow_Fly : MonoBehaviour {

	public Transform target;

    public float desiredDistance = 3.0f;

    // How fast the chaser flies currently, in units per second.
    public float moveSpeed = 9.0f;

	public float debug_distanceFromTarget;


	private void OnEnable () {
		FC_Event_OnGameStarted();
		FC_Event.OnResetGameE += FC_Event_OnResetGame;
	}

	private void OnDisable () {
		FC_Event.OnResetGameE -= FC_Event_OnResetGame;
	}

	void FC_Event_OnGameStarted () {
		target = FC_Controller.Instance.mTankController.transform;
		Vector3 vector_offset = new Vector3(Random.Range(5f, 15f), 3, Random.Range(5f, 15f));
		Vector3 spawnPoint = target.position + vector_offset;
		transform.position = spawnPoint;
	}
	void FC_Event_OnResetGame () {
		target = null;
	}

	void LateUpdate () {
		if (target) {
			SmoothFollow();
		}
	}

	void SmoothFollow(){
		// Walk to the target.
        debug_distanceFromTarget = Vector3.Distance(transform.position, target.position);
        Vector3 look = target.position;
        // Looking at a point level with itself turns the object only about the vertical axis.
        look.y = transform.position.y;
        transform.LookAt(look);
        if ( debug_distanceFromTarget > desiredDistance ) {
            Vector3 nextPosition = Vector3.MoveTowards( transform.position,
                target.position,
                moveSpeed * Time.deltaTime );
            // Height is forced back to 3 after each step, so the approach happens in x and z.
            nextPosition.y = 3;
            transform.position = nextPosition;
        }
	}

}
