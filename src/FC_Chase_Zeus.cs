/*
 * Moves a flying striker toward zeusTargetStrike at height 4 and drops thunder particles near that
 * target at random intervals. Enabling it places it 5 to 15 units away and starts the strike
 * coroutine. Each strike spawns a particle and triggers the strike animation one second later. The
 * game-end event stops the strikes, and the reset event deactivates the object.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FC_Chase_Zeus : MonoBehaviour
{
    public bool isChasing;
	float iterationTime = 0.1f;
    float zeusHeight = 4;
    float desiredDistance = 4.5f;

	// How fast the chaser flies currently, in units per second.
	float moveSpeed = 7.5f;

	public float debug_distanceFromTarget;

	float thunderTimer;
	float thunderTick;
	public Transform zeusTargetStrike;
	Animator mAnimator;

	private void OnEnable () {
		StartChasing();
		FC_Event.OnGameEndedE += FC_Event_OnGameEnd;
		FC_Event.OnResetGameE += FC_Event_OnGameReset;
	}

	private void OnDisable () {
		FC_Event.OnGameEndedE -= FC_Event_OnGameEnd;
		FC_Event.OnResetGameE -= FC_Event_OnGameReset;
	}

	void FC_Event_OnGameEnd (DEATH_TYPE death_type) {
		isChasing = false;
		// This also cancels any strike animation still waiting in WaitAndAnimateStrike.
		StopAllCoroutines();
	}

	void FC_Event_OnGameReset () {
        gameObject.SetActive(false);
	}

	void Start () {
		mAnimator = GetComponentInChildren<Animator>();
	}

    public void StartChasing () {
		isChasing = true;
        Vector3 vector_offset = new Vector3(Random.Range(5f, 15f), zeusHeight, Random.Range(5f, 15f));
        Vector3 spawnPoint = zeusTargetStrike.position + vector_offset;
        transform.position = spawnPoint;
        StartCoroutine(DoStrikeThunder());
    }

    void Update () {
	if (Input.GetKeyDown(KeyCode.Alpha2)) {
		ParticleSpawner.Instance.SpawnParticle(FC_Controller.Instance.mTankController.transform, PARTICLE_TYPE.THUNDER, Vector3.zero);
	}
	}

	 IEnumerator DoStrikeThunder () {
		thunderTimer = 0;
		thunderTick = 1;
        while (isChasing) {
            // The timer adds the wait length, not measured time, so the first strike comes after
            // about ten 0.1 s waits and later ones every 0.3 to 2 seconds.
            thunderTimer += iterationTime;
            yield return new WaitForSeconds(iterationTime);
            if (thunderTimer >= thunderTick) {
                SpawnThunder();
                thunderTick = Random.Range(0.3f,2f);
				thunderTimer = 0;
            }
        }
    }

	void SpawnThunder () {
		ParticleSpawner.Instance.SpawnParticle(zeusTargetStrike, PARTICLE_TYPE.THUNDER, GetSpawnPoint);
		StartCoroutine(WaitAndAnimateStrike());
	}

	IEnumerator WaitAndAnimateStrike () {
		yield return new WaitForSeconds(1);
		mAnimator.SetTrigger("isStrike");
	}

	Vector3 GetSpawnPoint {
		get {
			// Integer arguments make Random.Range return 1 or 2, so the point passed to
			// SpawnParticle has x and z each 1 or 2, with y 0.
			float x_axis = Random.Range(1, 3);
			float z_axis = Random.Range(1, 3);
			Vector3 newTransformPos = new Vector3(x_axis, 0, z_axis);
			return newTransformPos;
		}
	}

	void LateUpdate () {
		if (zeusTargetStrike) {
			SmoothFollow();
		}
	}


    void SmoothFollow()
    {
        // Walk to the target.
        debug_distanceFromTarget = Vector3.Distance(transform.position, zeusTargetStrike.position);
        Vector3 look = zeusTargetStrike.position;
        look.y = transform.position.y;
        transform.LookAt(look);
        // Within 4.5 units it stops closing in but keeps facing the target.
        if (debug_distanceFromTarget > desiredDistance)
        {
            Vector3 nextPosition = Vector3.MoveTowards(transform.position,
                zeusTargetStrike.position,
                moveSpeed * Time.deltaTime);
            nextPosition.y = zeusHeight;
            transform.position = nextPosition;
        }

    }

}
