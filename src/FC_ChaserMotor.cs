/*
 * Moves a chaser's rigidbody directly with MovePosition and MoveRotation instead of forces.
 * StartEngine resets the state and turns the engine on. AutoMove and BrakeCar then ease
 * currentSpeed toward moveSpeed or toward zero and apply one move step. Reversing is a DOTween
 * tween on currentMoveDir, so the car ramps between directions instead of snapping. StartEngine
 * and StopEngine kill any running direction tween, and FixedUpdate measures the real speed only
 * while the engine is on.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// - Attached to a chaser with FC_ChaserController
/// - Called by the controller every physics step: AutoMove drives, BrakeCar slows down
/// - Moves and turns the rigidbody the way FC_TankMotor moves the player's car
/// </summary>
public class FC_ChaserMotor : MonoBehaviour
{
	#region Global Variable
	public bool isEngineTurnedOn;

	public float moveSpeed			= 6f;
	public float turnSpeed			= 120f;
	public float accelPower			= 4f;
	/// <summary>
	/// The controller backs off when measured speed is at or below this.
	/// </summary>
	public float MinSpeedForBack	= 1f;

	public float currentSpeed;
	public float currentMoveDir;
	public float currentSteer;

	/// <summary>
	/// Measured from position change per physics step, as in FC_TankMotor.
	/// </summary>
	public float debug_velocity;
	#endregion

	#region Private Variable
	private Rigidbody	mRigid;
	private Vector3		debug_last_post;
	private Tween		movingTween;

	private float ExplosionForce	= 300.0f;
	private float ExplosionTorque	= 300.0f;
	private float startingSpeed		= 2f;
	private float setMoveDirTime	= 0.5f;
	#endregion

	#region UNITY METHOD
	private void Awake()
	{
		mRigid = GetComponent<Rigidbody>();
	}
	void FixedUpdate()
	{
		if (isEngineTurnedOn)
		{
			// The measured speed is the distance moved since the last physics step divided by the
			// step length. StartEngine sets debug_last_post so that the first reading is not a
			// jump from an old position.
			debug_velocity	= Vector3.Distance(debug_last_post, transform.position) / Time.fixedDeltaTime;
			debug_last_post	= transform.position;
		}
	}
	#endregion

	#region CONTROLLER - Called by controller
	public void StartEngine()
	{
		KillMovingTween();
		currentSpeed		= 0f;
		currentMoveDir		= 1f;
		currentSteer		= 0f;
		debug_velocity		= 0f;
		debug_last_post		= transform.position;
		isEngineTurnedOn	= true;
	}
	public void StopEngine()
	{
		KillMovingTween();
		currentSteer		= 0f;
		currentSpeed		= 0f;
		isEngineTurnedOn	= false;
	}
	public void AutoMove()
	{
		if (!isEngineTurnedOn) return;

		// Speed rises by accelPower per second. With 4 and a 0.02 s step it gains 0.08 per call,
		// so it goes from 0 to 6 in 75 calls (1.5 s).
		currentSpeed = Mathf.MoveTowards(currentSpeed, moveSpeed, accelPower * Time.deltaTime);
		Move();
	}
	public void BrakeCar()
	{
		if (!isEngineTurnedOn) return;

		// Braking runs at twice accelPower, 8 per second, so a speed of 6 reaches zero in 0.75 s.
		// Move still runs, so the car keeps steering while it brakes.
		currentSpeed = Mathf.MoveTowards(currentSpeed, 0f, accelPower * 2f * Time.deltaTime);
		Move();
	}
	public void SetSteerTo(float target)
	{
		currentSteer = target;
	}
	#endregion

	#region Moving
	private void Move()
	{
		// currentMoveDir scales the step. At -0.75 the car backs up at three quarters of
		// currentSpeed.
		Vector3 moveStep = transform.forward * currentSpeed * currentMoveDir * Time.deltaTime;
		mRigid.MovePosition(mRigid.position + moveStep);

		// Steer times turnSpeed gives degrees per second: a steer of 1 turns 2.4 degrees per 0.02
		// s step, and a negative steer turns the other way.
		Quaternion turnAmt = Quaternion.Euler(0f, currentSteer * turnSpeed * Time.deltaTime, 0f);
		mRigid.MoveRotation(mRigid.rotation * turnAmt);
	}
	public void OnExplode()
	{
		// The y part is always 1 and x and z fall between 0 and 0.5, so the car is thrown upward
		// and slightly toward positive x and z. Acceleration mode ignores the mass.
		Vector3 randomDirection = new Vector3(Random.Range(0f, 0.5f), 1f, Random.Range(0f, 0.5f));
		Vector3 randomRotationDir = new Vector3(Random.Range(0f, 0.5f), Random.Range(0f, 0.5f), Random.Range(0f, 0.5f));

		mRigid.AddForce(randomDirection * ExplosionForce, ForceMode.Acceleration);
		mRigid.AddTorque(randomRotationDir * ExplosionTorque, ForceMode.Acceleration);
	}
	#endregion

	#region Backward Move Control
	public void SetMoveDir_Backward()
	{
		// The speed jumps to startingSpeed (2) so the car moves at once while the direction is
		// still tweening.
		currentSpeed = startingSpeed;
		SetMoveDirTo(-0.75f);
	}
	public void SetMoveDir_Forward()
	{
		currentSpeed = startingSpeed;
		SetMoveDirTo(1f);
	}
	private void SetMoveDirTo(float target)
	{
		KillMovingTween();
		// currentMoveDir eases to the target over 0.5 s, so the sign flips partway through.
		// Killing the earlier tween first keeps two tweens from writing the same field.
		movingTween = DOTween.To(() => currentMoveDir, x => currentMoveDir = x, target, setMoveDirTime).SetEase(Ease.InSine);
	}
	private void KillMovingTween()
	{
		if (movingTween != null && movingTween.IsActive())
		{
			movingTween.Kill();
		}
	}
	#endregion
}
