/*
 * Drives the player car's WheelColliders from steering input events, applies engine torque by
 * drive type, caps speed, and tracks health and a stall timer that can end the game. StartEngine
 * reads FC_CarSetting and turns movement on; after that, FixedUpdate applies steer and torque on
 * each physics step, and StopEngine zeroes torque and damps velocity over one second. DOTween
 * sequences time the collision cooldown, the speed boost, skid-trail hiding, the reverse manoeuvre
 * and the steering ramps. Reset moves the car to a random spawn point and leaves movement off
 * until StartEngine.
 */
using System;
using UnityEngine;
using DG.Tweening;

[RequireComponent (typeof (Rigidbody))]
public class FC_RaceMotor : MonoBehaviour {

	public bool isCanDie;
    public WheelCollider[] front_wheels; 		// Front Wheel arrays
    public WheelCollider[] back_wheels; 		// Back Wheel arrays
    public GameObject[] mTrails; 				// FX : Skidmark   
    public GameObject LowDamageParticle;    	// FX : Damage Smoke
	public GameObject HiDamageParticle;    		// FX : Damage Fire
    public FC_NearestCarChecker nearCarCheck;   // Script for checking nearest chaser in player proximity

    public Rigidbody mRigid; 					// Rigibody
    public Transform mCenterOfMass; 			// Car Centre Of Mass

    float downForce; 							// Car Down Force
    CAR_WHEEL_DRIVE carWheelDrive; 				// Car Wheel Drive
    float enginePower; 							// Car Engine Power
    float maxSteer; 							// Car Max Steer
    float maxSpeed; 							// Car max Speed

    int MaxCarHealth; 							// Max Health
    public int CurrentCarHealth; 				// Car Current Health

    public float currentVelocity;				// Checker for Current Speed
    float steer = 0f; 							// Car Steer
    float currentEnginePower = 0f; 				// Car Current Power
	
    bool isLeftPressed = false; 				// Check if Left Arrow is Pressed
    bool isRightPressed = false;				// Check if Right Arrow is Pressed
    float turnDirection = 0f; 					// Car Turning Direction
    float accelDirection = 0f; 					// Car Acceleration Direction

    bool isCanMove = false;  					// Can car Move
    /// <summary>
    /// Only the magnitude is used in ReverseAccel, so the sign set here or in the settings has no
    /// effect.
    /// </summary>
    float backwardAcclMultiplier = -1; 			// Car Acceleration in Backward
    Sequence backOff; 							// Reverse Animation
    public bool isCanBack = false;  			// Can use reverse
    public bool isBacking = false; 				// bool flag for checking if in reverse
    /// <summary>
    /// Seconds SetTurnSteerTo takes to tween turnDirection to its target, for example from 0 to -1
    /// in 0.2 s.
    /// </summary>
    float maxTurnTime = .2f; 					// max Turn time before reaching max steer


	public bool isPathBlocked = false; 			// Check if path is blocked (false)

	/* TIMER */
	public float deathTimer = 0f;				// Timer for Death Sentence	

	/* CAR SETTING */
	public float MIN_CAR_SPEED;

	/// <summary>
	/// A building or chaser hit with relative speed above this costs one health point; slower hits
	/// only play the bump sound and shake.
	/// </summary>
	float MinCollideMagnitudeToDamage = 7;
	bool isCanResetDeathTimer = false;
	/// <summary>
	/// Cleared for one second after each counted collision, so a single crash with many contacts
	/// costs at most one point.
	/// </summary>
	bool isCanTrigger = true;

	FC_CarSetting carSetting = null;

	void OnEnable() {
		FC_Event.OnBemperHitE 				+= HandleOnBemperHitE;
        FC_Event.OnGameEndedE               += FC_Event_OnGameEndedE;
		FC_Event.OnLighningStrikePlayerE 	+= FC_Event_OnLighningStrikePlayerE;
		FC_Event.OnGetPowerUpE 				+= OnSpeedUp;
		FC_Event.OnInput_Left_DownE 		+= _OnInputLeft;
		FC_Event.OnInput_Left_UpE 			+= _OnInput_Out_Left;
		FC_Event.OnInput_Right_DownE 		+= _OnInputRight;
		FC_Event.OnInput_Right_UpE 			+= _OnInput_Out_Right;
	}

	void OnDisable() {
		FC_Event.OnBemperHitE 				-= HandleOnBemperHitE;
        FC_Event.OnGameEndedE               -= FC_Event_OnGameEndedE;
		FC_Event.OnLighningStrikePlayerE 	-= FC_Event_OnLighningStrikePlayerE;
		FC_Event.OnGetPowerUpE 				-= OnSpeedUp;
		FC_Event.OnInput_Left_DownE 		-= _OnInputLeft;
		FC_Event.OnInput_Left_UpE 			-= _OnInput_Out_Left;
		FC_Event.OnInput_Right_DownE 		-= _OnInputRight;
		FC_Event.OnInput_Right_UpE 			-= _OnInput_Out_Right;
	}

    void FC_Event_OnGameEndedE(DEATH_TYPE deathType)
    {
        StopEngine();
    }
	void FC_Event_OnLighningStrikePlayerE ()
	{
		UpdateHealth ();
	}
	
	/// <summary>
	/// A positive value marks the path as blocked; isCanBack is re-armed only when no reverse is
	/// running, so a hit during a reverse does not restart it.
	/// </summary>
	void HandleOnBemperHitE (int newValue)
	{
		if (newValue > 0) {
			isPathBlocked = true;
			if (!isBacking) {
				isCanBack = true;
			}
		} else {
			isPathBlocked = false;
		}
	}   

   	void OnCollisionEnter(Collision collision) {
		if (isCanTrigger) {
			float currentCollideMagnitude = collision.relativeVelocity.magnitude;
			string hitTag = collision.gameObject.tag;
			if (hitTag == GameParam.TAG_BUILDING ||
				hitTag == GameParam.TAG_CHASER) {
				if (currentCollideMagnitude > MinCollideMagnitudeToDamage) {
					FC_AudioController.Instance.OnCarImpact();
					FC_Event.OnShake_Impact();
					UpdateHealth();
				} else {
					FC_AudioController.Instance.OnCarBump();
					FC_Event.OnShake_Bump();
				}
				WaitTrigger();
			}
		}
    }

	Sequence waitTriggerSeq;
	void WaitTrigger() {
		if (waitTriggerSeq != null && waitTriggerSeq.IsActive()) {
			waitTriggerSeq.Kill();
		}
		waitTriggerSeq = DOTween.Sequence();

		isCanTrigger = false;
		waitTriggerSeq.InsertCallback(1f, () => {
			isCanTrigger = true;
		});
	}
	
	void UpdateHealth()
	{
		// Returns early at zero health, so later hits neither spawn explosions nor push health
		// below zero.
		if(CurrentCarHealth <= 0)
		{
			return;
		}
		ParticleSpawner.Instance.SpawnParticle(transform, PARTICLE_TYPE.EXPLOSION, Vector3.zero);
		--CurrentCarHealth;
        FC_Event.OnCarHealthChange(CurrentCarHealth, MaxCarHealth);
		// Smoke shows below half health and fire below a quarter. For example, with a max of 8,
		// health 3 shows smoke only, and health 1 shows both.
		if(CurrentCarHealth <= 0 && isCanDie)
		{
            FC_Event.StopGame(DEATH_TYPE.WASTED);
            return;
		}		
		else if(CurrentCarHealth < MaxCarHealth/2f)
		{
			LowDamageParticle.SetActive(true);
		}
		else
		{
			LowDamageParticle.SetActive(false);
		}
		if(CurrentCarHealth < MaxCarHealth/4f)
		{
			HiDamageParticle.SetActive(true);
		}
		else
		{
			HiDamageParticle.SetActive(false);
		}
	}

	void Start () {
		if (mRigid == null) {
            mRigid = GetComponent<Rigidbody>();
        }
		isCanDie = true;
		mRigid.centerOfMass = mCenterOfMass.localPosition;
	}

	/// <summary>
	/// If no FC_CarSetting is found, every setting keeps the value it held before.
	/// </summary>
	void GetCarSetting() {
		try {
			carSetting = GetComponent<FC_CarSetting>();
		} catch (Exception e) {
			carSetting = null;
			Debug.Log(e);
		}

		if (carSetting != null) {
			mRigid.mass                      = carSetting.carMass;
			carWheelDrive                    = carSetting.carWheelDrive;
			enginePower                      = carSetting.enginePower;
			maxSteer                         = carSetting.maxSteer;
			maxSpeed                         = carSetting.maxSpeed;
			MaxCarHealth                     = carSetting.maxCarHealth;
			backwardAcclMultiplier           = carSetting.backwardAcclMultiplier;
			maxTurnTime                      = carSetting.maxTurnTime;
			downForce                        = carSetting.downForce;

			// A max speed below 3 is replaced with 10.
			if (maxSpeed < 3) {
                maxSpeed = 10;
            }

			// The boost doubles these stored base values, not the current ones, so repeated
			// power-ups do not stack.
			originEnginePower = enginePower;
			originMaxSpeed = maxSpeed;

			// The stall threshold is 20% of max speed; for example, a max of 30 gives 6.
			MIN_CAR_SPEED = maxSpeed*0.2f;
		}
	}

	public void Reset () {
		LowDamageParticle.SetActive (false);
		HiDamageParticle.SetActive (false);
		if (backOff != null && backOff.IsActive ()) {
			backOff.Kill ();
		}
		isCanBack = false;
		isPathBlocked = false;
		isBacking = false; 

		for (int i = 0; i < mTrails.Length; i++)
		{
			mTrails[i].SetActive(false);
		}
		isCanMove = false;
		mRigid.velocity = Vector3.zero;
		deathTimer = 0f;
		// Makes the next step above the stall speed send exactly one reset event.
		isCanResetDeathTimer = true;

		Transform randomStartingPos = FC_CarSpawnerPoints.Instance.GetRandomPoints();
		transform.position = randomStartingPos.position;
		transform.rotation = randomStartingPos.rotation;
		nearCarCheck.ResetChaseCarList();
	}

	public void StartEngine () {

		// Settings are reloaded on every start, and health is refilled to the new maximum.
		GetCarSetting();
		CurrentCarHealth = MaxCarHealth;
        FC_Event.OnCarHealthChange(CurrentCarHealth, MaxCarHealth);

		isCanMove = true;
		isCanBack = true;
		accelDirection = 1;
		turnDirection = 0f; 
		for (int i = 0; i < mTrails.Length; i++) {
			mTrails [i].SetActive (true);
		}
	}
	public void StopEngine () {    

		for (int i = 0; i < front_wheels.Length; i++)
		{
		  front_wheels[i].motorTorque = 0f;
		}
		for (int i = 0; i < back_wheels.Length; i++)
		{
		  back_wheels[i].motorTorque = 0f;
		}
		isCanMove = false;
		accelDirection = 0f;
		turnDirection = 0f; 

		/* KILL STUFF */
		if (backOff != null && backOff.IsActive ()) {
			backOff.Kill ();
		}
		if (stoppingEngineTween != null && stoppingEngineTween.IsActive()) {
			stoppingEngineTween.Kill();
		}

		stopingTime = 0f;
		// Tweens a dummy value from 0 to 1 over one second only to get an update callback; each
		// callback multiplies velocity by 0.98.
		stoppingEngineTween = DOTween.To(() => stopingTime, x => stopingTime = x, 1f, 1f)
			.SetEase(Ease.Linear)
			.OnUpdate(OnStoppingEngineRigid);
	}

	Tween stoppingEngineTween;
	float stopingTime = 0f;
	void OnStoppingEngineRigid() {
		mRigid.velocity *= 0.98f;
	}
	
	/* SPEED UP STUFF */
	Sequence speedUpSeq;
	
	float originEnginePower = 0f;
	float originMaxSpeed = 0f;

	/// <summary>
	/// Doubles engine power and top speed for one second. A second pickup kills the pending reset,
	/// so the boost lasts one second from the latest pickup.
	/// </summary>
	public void OnSpeedUp() {
		enginePower = originEnginePower * 2f;
		maxSpeed = originMaxSpeed * 2f;

		if (speedUpSeq != null && speedUpSeq.IsActive()) {
			speedUpSeq.Kill();
		}
		speedUpSeq = DOTween.Sequence();
		speedUpSeq.InsertCallback(1f, ResetSpeed);

	}

	void ResetSpeed() {
		enginePower = originEnginePower;
		maxSpeed = originMaxSpeed;
	}

	/* SKID MARK PARTICLE STUFF */
	Sequence SkidTimer;
	void FixedUpdate () {
		// Speed is read even when the car cannot move, so the public value stays current after the
		// engine stops.
		currentVelocity = mRigid.velocity.magnitude;
        if (isCanMove)
        {
            // The sound gets speed as a fraction of max, for example 15 at a max of 30 gives 0.5.
            FC_Event.OnEngineSound(currentVelocity / maxSpeed);
            currentEnginePower = enginePower * accelDirection;
            steer = maxSteer * turnDirection;

            for (int i = 0; i < front_wheels.Length; i++)
            {
                front_wheels[i].steerAngle = steer;

                // Steering always goes to the front wheels; wheels not driven under the current
                // drive type keep whatever torque they already had.
                if (carWheelDrive == CAR_WHEEL_DRIVE.FOUR_WHEEL_DRIVE || carWheelDrive == CAR_WHEEL_DRIVE.FRONT_WHEEL_DRIVE)
                {
                    front_wheels[i].motorTorque = currentEnginePower;
                }
            }
            for (int i = 0; i < back_wheels.Length; i++)
            {
                if (carWheelDrive == CAR_WHEEL_DRIVE.FOUR_WHEEL_DRIVE || carWheelDrive == CAR_WHEEL_DRIVE.REAR_WHEEL_DRIVE)
                {
                    back_wheels[i].motorTorque = currentEnginePower;
                }
            }
            UpdateSkidMarks();
            // The death check uses the speed read at the start of this step, before the cap
            // changes velocity.
            CapMaxSpeed();
            CalculateDeath();
        }
	}
	private void UpdateSkidMarks()
	{
		WheelHit hit;
		// Only the first rear wheel is sampled and only the first two trails are toggled, so at
		// least one back wheel and two trails must be assigned.
		back_wheels[0].GetGroundHit(out hit);
		if(Mathf.Abs(hit.sidewaysSlip) > 0.8f)
		{
			mTrails[0].SetActive(true);
			mTrails[1].SetActive(true);
			// Each slipping step restarts the two-second timer, so the trails go off two seconds
			// after the last slip.
			HideTrailsInSecond(2f);
		}
	}
	void HideTrailsInSecond (float timer) {

		if (SkidTimer != null && SkidTimer.IsActive()) {
			SkidTimer.Kill();
		}
		SkidTimer = DOTween.Sequence();

		SkidTimer.InsertCallback(timer, () =>{
    		mTrails[0].SetActive(false);
   		});
		SkidTimer.InsertCallback(timer, () =>{
    		mTrails[1].SetActive(false);
   	    });
	}
	/// <summary>
	/// Time at or below MIN_CAR_SPEED adds up in deathTimer. A blocked path past MIN_BACKWARD_TIME
	/// starts a reverse. With an active chaser nearby the timer counts toward busted, otherwise
	/// toward wasted, and each step reports it. Any faster step zeroes the timer and sends one
	/// reset event.
	/// </summary>
	private void CalculateDeath()
	{
		if(currentVelocity <= MIN_CAR_SPEED)
		{
			deathTimer += Time.deltaTime;
			isCanResetDeathTimer = true;
			if (isPathBlocked && deathTimer > GameParam.MIN_BACKWARD_TIME) {
				_OnBack ();
			}
			if(isCanDie)
			{
				if(nearCarCheck.isHaveAvailableActiveChaser())
				{
					FC_Event.OnBustedTime(deathTimer);
					if(deathTimer > GameParam.MIN_BUSTED_TIME)
					{
						FC_Event.StopGame(DEATH_TYPE.BUSTED);
					}
				}
				else
				{
					FC_Event.OnWastedTime(deathTimer);
					if(deathTimer > GameParam.MIN_WASTED_TIME)
					{
						FC_Event.StopGame(DEATH_TYPE.WASTED);
					}
				}
			}
		}
		else
		{
			deathTimer = 0;
			if(isCanResetDeathTimer)
			{
				FC_Event.OnResetBustedTime();
				isCanResetDeathTimer = false;
			}
		}
	}
	private void CapMaxSpeed()
	{
		if(currentVelocity > maxSpeed)
		{
			// Clamps to 98% of max so the car lands just under the cap; for example, a max of 30
			// and a speed of 32 gives 29.4.
			mRigid.velocity = maxSpeed*0.98f * mRigid.velocity.normalized;
		}
	}
	/// <summary>
	/// Reverses at time 0, drives forward at BACKWARD_DURATION, and re-arms at 5.5 s. isCanBack
	/// stays false in between, so repeated stalled steps do not restart the manoeuvre.
	/// </summary>
	public void _OnBack () {
		if (isCanBack) {
			isCanBack = false;
			isBacking = true;

			if (backOff != null && backOff.IsActive ()) {
				backOff.Kill ();
			}
			backOff = DOTween.Sequence ();
			backOff.InsertCallback(0, ReverseAccel);
			backOff.InsertCallback(GameParam.BACKWARD_DURATION, ForwardAccel);
			backOff.InsertCallback(5.5f, ResetBackFunction);
		}
	}

	void ReverseAccel () {
		// Taking the absolute value makes the reverse always drive backward, whatever the sign of
		// the multiplier.
		accelDirection = -Mathf.Abs (backwardAcclMultiplier);
	}

	void ForwardAccel () {
		isBacking = false;
		// Zeroing the timer gives the car a fresh stall window after reversing.
		deathTimer = 0;
		accelDirection = 1;
	}


	void ResetBackFunction () {
		isCanBack = true;
	}

	/* CONTROL */
	
	/**************************/
	/**********BUTTONS*********/
	/**************************/

	public void _OnInputLeft () {
		isLeftPressed = true;
		SetTurnSteerTo (-1f);
	}
	public void _OnInputRight () {
		isRightPressed = true;
		SetTurnSteerTo(1f);
	}
	public void _OnInput_Out_Left () {
		isLeftPressed = false;
		DecideCurrentDirection ();
	}
	public void _OnInput_Out_Right () {
		isRightPressed = false;
		DecideCurrentDirection ();
	}
	void DecideCurrentDirection () {
		// Steering recentres only when both keys are up; releasing one key while the other is held
		// leaves the current steer target as it is.
		if (!isLeftPressed && !isRightPressed) {
			SetTurnSteerTo(0);
		} 
	}

	Tween steeringTween;
	void SetTurnSteerTo (float target) {
		if (steeringTween != null && steeringTween.IsActive()) {
			steeringTween.Kill();
		}
		// The old tween is killed first so only one tween writes turnDirection. The duration is
		// maxTurnTime whatever the distance, so going from -1 to 1 takes as long as going from 0
		// to 1.
		steeringTween = DOTween.To(() => turnDirection, x => turnDirection = x, target, maxTurnTime)
			.SetEase(Ease.Linear)
			.OnUpdate(SpeedDownOnTurning);
	}

	void SpeedDownOnTurning () {
		// While a steering tween runs, speed above 75% of max is cut by 1% per update.
		if (currentVelocity > maxSpeed*0.75f) {
			mRigid.velocity = 0.99f * mRigid.velocity;
		}
	}
}
