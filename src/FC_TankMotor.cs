/*
 * Moves the car's rigidbody in FixedUpdate with MovePosition and MoveRotation while the engine is
 * on and the ground raycast hits. currentSpeed rises or falls by debug_accel each step, and
 * debug_accel itself ramps by AccelPower. Steering brakes the car unless isOverrideSpeed forces
 * acceleration, as during boosts, reverses and the stop ease. DOTween tweens drive speed, move
 * direction and steer; each setter kills its previous tween of the same kind first. StopEngine
 * removes the input handlers StartEngine adds, so each start needs one stop before the next.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// - Attached to the controller
/// - Call by the controller
/// 
/// - An actual car motor on this controller 
///     - Moving
///     - Acceleration / Deaccceleration
///     - Turning / Steering
/// </summary>

public class FC_TankMotor : MonoBehaviour
{
    #region Global Variable
    /// <summary>
    /// Only colliders on these layers count as ground for CheckBelow.
    /// </summary>
    public LayerMask groundLayer;

    public bool isEngineTurnedOn;
    public bool isGrounded;
    public bool isOnSand;
    public bool isOverrideSpeed;
    public bool isSteering;

    /// <summary>
    /// Commanded speed in units per second, always applied along the car's forward axis.
    /// </summary>
    public float currentSpeed;
    /// <summary>
    /// Sign and scale of movement: 1 is forward, -0.75 is reverse at three quarters of
    /// currentSpeed, tweened between the two.
    /// </summary>
    public float currentMoveDir;

    /// <summary>
    /// currentSteer is tweened toward -1, 0 or 1; currentTurnDir scales it down at low speed.
    /// </summary>
    public float currentSteer;
    public float currentTurnDir;

    /// <summary>
    /// Measured speed from position change per physics step; other scripts read it for stall and
    /// collision checks.
    /// </summary>
    public float debug_velocity;
    /// <summary>
    /// Current acceleration, clamped between MinAccelPower and debug_max_accel; debug_max_speed is
    /// the active speed cap.
    /// </summary>
    public float debug_accel;
    public float debug_max_accel;
    public float debug_max_speed;
    #endregion

    #region Private Variable
    private Rigidbody   mRigid;

    private Vector3     debug_last_post;
    private Vector3     debug_new_post;

    private FC_Tank_Setting mSetting;

    private Sequence    speedUpSeq;

    private bool        isLeftPressed;
    private bool        isRightPressed;

    private Tween       steeringTween;
    private Tween       movingTween;
    private Tween       moveDirTween;

    
    private float ExplosionForce = 300.0f;
    private float ExplosionTorque = 300.0f;

    /// <summary>
    /// Speed set at the start of each direction change in the back-off.
    /// </summary>
    private float startingSpeed = 2f;

    private float setMoveDirTime    = 0.5f;
    private Ease setMoveDirEase     = Ease.InSine;
    #endregion

    #region UNITY METHOD
    private void Awake()
    {
        mRigid = GetComponent<Rigidbody>();
        isEngineTurnedOn = false;
    }
    private void Start()
    {
        debug_last_post     = transform.position;
    }
    /// <summary>
    /// Debug keys: 1 triggers a boost once settings exist, 2 raises a lightning strike on the
    /// player.
    /// </summary>
    private void Update()
    {
        // == Test activate speed up ==   
        if (Input.GetKeyDown(KeyCode.Alpha1) && mSetting)
        {
            OnSpeedUp(mSetting.NOS_Multiplier);
        }
        // == Test car heat by electric ==
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            FC_Event.OnLighningStrikePlayer();
        }
        // ===============================
    }
    /// <summary>
    /// Movement and turning need ground contact, but velocity and ground checks run every step so a
    /// car in the air can detect landing.
    /// </summary>
    void FixedUpdate()
    {
        if (isEngineTurnedOn)
        {
            if (isGrounded)
            {
                Move();
                Turn();
            }

            GetVelocity();
            CheckBelow();
        }
    }
    #endregion

    #region CONTROLLER - Called by controller

    public void StartEngine(FC_Tank_Setting setting)
    {
        mSetting = setting;

        // Tweens left from before (StopEngine's ease to a halt, a direction change) must not stop
        // or turn the restarted engine.
        if (movingTween != null && movingTween.IsActive())
        {
            movingTween.Kill();
        }
        if (moveDirTween != null && moveDirTween.IsActive())
        {
            moveDirTween.Kill();
        }

        FC_Event.OnInput_Left_DownE += _OnInputLeft;
        FC_Event.OnInput_Left_UpE   += _OnInput_Out_Left;

        FC_Event.OnInput_Right_DownE += _OnInputRight;
        FC_Event.OnInput_Right_UpE  += _OnInput_Out_Right;

        isOverrideSpeed             = false;
        isLeftPressed               = false;
        isRightPressed              = false;

        isGrounded                  = true;
        isSteering                  = false;
        isOnSand                    = false;

        // The run starts at stall speed, then the 1.5x boost below ramps it. With moveSpeed 5 the
        // cap is 7.5 for one second, after which ResetSpeed eases toward 5.
        currentSpeed                = mSetting.MinSpeedToBust;
        currentMoveDir              = 1f;
        debug_accel                 = mSetting.MinAccelPower;
        debug_max_accel             = mSetting.MaxAccelPower;
        debug_max_speed             = mSetting.moveSpeed;
        debug_last_post             = transform.position;

        isEngineTurnedOn            = true;

        OnSpeedUp(1.5f);
    }
    /// <summary>
    /// Unhooks input, centres the steering and eases speed to 0 over one second before switching
    /// the engine off.
    /// </summary>
    public void StopEngine()
    {
        FC_Event.OnInput_Left_DownE -= _OnInputLeft;
        FC_Event.OnInput_Left_UpE   -= _OnInput_Out_Left;

        FC_Event.OnInput_Right_DownE -= _OnInputRight;
        FC_Event.OnInput_Right_UpE  -= _OnInput_Out_Right;

        isLeftPressed = false;
        isRightPressed = false;

        SetTurnSteerTo(0f);

        if (movingTween != null)
        {
            if (movingTween.IsActive())
            {
                movingTween.Kill();
            }
        }

        // Without this kill, a pending ResetSpeed would start a new tween toward full speed during
        // the stop.
        if (speedUpSeq != null)
        {
            if (speedUpSeq.IsActive())
            {
                speedUpSeq.Kill();
            }
        }

        // Override keeps Move from braking through steering while the tween runs.
        isOverrideSpeed = true;
        movingTween = DOTween.To(() => currentSpeed, x => currentSpeed = x, 0, 1).SetEase(Ease.InSine).OnComplete(() =>
        {
            isEngineTurnedOn = false;
        });
    }
    /// <summary>
    /// Turns the engine off at once, clears rigidbody velocity and places the car at a random spawn
    /// point.
    /// </summary>
    public void Reset()
    {
        isEngineTurnedOn = false;

        Transform spawnPoint        = FC_CarSpawnerPoints.Instance.GetRandomPoints();
        mRigid.velocity             = Vector3.zero;
        transform.position          = spawnPoint.position;
        transform.rotation          = spawnPoint.rotation;

        isGrounded                  = true;
        isOnSand                    = false;
        debug_velocity              = 0f;

        if (mSetting)
        {
            debug_accel             = mSetting.MinAccelPower;
        }
    }
    #endregion


    #region Accelation Stuff
    /// <summary>
    /// Each physics step picks an acceleration mode, reports speed as a fraction of the cap for
    /// engine sound, then moves forward. For example, speed 5, direction 1 and a 0.02 s step move
    /// the car 0.1 units.
    /// </summary>
    private void Move()
    {
        if (isOverrideSpeed == false)
        {
            HandleCarAcceleration();
        }
        else if (isOverrideSpeed)
        {
            AccelerateSpeed();
        }

        FC_Event.OnEngineSound(currentSpeed/debug_max_speed);

        Vector3 moveStep = transform.forward * currentSpeed * currentMoveDir * Time.deltaTime;
        mRigid.MovePosition(mRigid.position + moveStep);
    }
    private void HandleCarAcceleration()
    {
        if (isSteering)
        {
            DeAccelerateSpeed();
        }
        else
        {
            AccelerateSpeed();
        }
    }
    /// <summary>
    /// Brakes only above MinSpeedToBust + 0.1. Each step speed drops by debug_accel × dt and
    /// debug_accel shrinks by AccelPower, with floors at MinAccelPower and MinSpeedToBust.
    /// </summary>
    private void DeAccelerateSpeed()
    {
        if (currentSpeed > mSetting.MinSpeedToBust + 0.1f)
        {
            currentSpeed    -= debug_accel * Time.fixedDeltaTime;
            debug_accel     -= mSetting.AccelPower;

            if (debug_accel < mSetting.MinAccelPower)
            {
                debug_accel = mSetting.MinAccelPower;
            }

            if (currentSpeed < mSetting.MinSpeedToBust)
            {
                currentSpeed = mSetting.MinSpeedToBust;
            }
        }
    }
    /// <summary>
    /// With debug_accel 1, AccelPower 0.1 and dt 0.02, one step adds 0.02 to speed and raises
    /// debug_accel to 1.1, capped at debug_max_accel. On sand, speed is held at 80% of the cap, for
    /// example 4 when the cap is 5.
    /// </summary>
    private void AccelerateSpeed()
    {
        if (currentSpeed < debug_max_speed)
        {
            currentSpeed    += debug_accel * Time.fixedDeltaTime;
            debug_accel     += mSetting.AccelPower;

            if (debug_accel > debug_max_accel)
            {
                debug_accel = debug_max_accel;
            }

            if (currentSpeed > debug_max_speed)
            {
                currentSpeed = debug_max_speed;
            }
        }

        if (isOnSand)
        {
            if (currentSpeed >= debug_max_speed * 0.8f)
            {
                currentSpeed = debug_max_speed * 0.8f;
            }
        }
    }
    #endregion

    #region Turning Stuff
    /// <summary>
    /// Below stall speed, turning scales with speed: at 1.25 against 2.5 the car turns at half
    /// rate. At full rate, a steer of 1, turnSpeed 180 and a 0.02 s step rotate 3.6 degrees.
    /// </summary>
    private void Turn()
    {
        // Steering only if its on ground
        if (!isGrounded)
        {
            return;
        }

        // Check if current speed are less than min speed
        // if yes, the steering will slower more faster
        if (currentSpeed <= mSetting.MinSpeedToBust)
        {
            currentTurnDir = currentSpeed / mSetting.MinSpeedToBust;
        }
        else
        {
            // if no, cheeck if previous turnDir is slower, if yes set back to 1, if no its okay
            currentTurnDir = 1f;
        }

        float steer         = currentSteer * currentTurnDir * mSetting.turnSpeed * Time.deltaTime;
        Quaternion turnAmt  = Quaternion.Euler(0f, steer, 0f);
        mRigid.MoveRotation(mRigid.rotation * turnAmt);
    }
    /// <summary>
    /// The 0.05 s delay lets debug_velocity reflect movement after the impact. Invoke finds the
    /// method by its name string.
    /// </summary>
    public void ReduceSpeedOnCollision()
    {
        Invoke("CheckSpeedAfterCollision", 0.05f);
    }
    /// <summary>
    /// Takes one unit off speed. If the measured speed fell below stall and no override is active,
    /// speed snaps to the measured value.
    /// </summary>
    private void CheckSpeedAfterCollision()
    {
        // speed		:	reduced by a fixed amount on collision
        if (currentSpeed > 1f)
        {
            currentSpeed -= 1f;
        }

        if (debug_velocity < mSetting.MinSpeedToBust && isOverrideSpeed == false)
        {
            currentSpeed = debug_velocity;
        }
    }
    #endregion

    #region Calculating Velocity
    /// <summary>
    /// Uses distance only, so reverse movement and physics shoves also read as positive speed.
    /// </summary>
    private void GetVelocity()
    {
        debug_new_post      = transform.position;
        debug_velocity      = Vector3.Distance(debug_last_post, debug_new_post) / Time.fixedDeltaTime;
        debug_last_post     = transform.position;
    }
    #endregion

    #region Calculating Ground / Sand
    /// <summary>
    /// Casts 5 units down the car's local up axis from one unit above its position. Sand is
    /// recognised by collider name, and a miss clears both flags.
    /// </summary>
    private void CheckBelow()
    {
        RaycastHit information;
        if (Physics.Raycast(transform.position + Vector3.up, -transform.up, out information, 5f, groundLayer))
        {
            isGrounded = true;

            if (information.collider.name == GameParam.SAND_NAME)
            {
                isOnSand = true;
            }
            else
            {
                isOnSand = false;
            }
        }
        else
        {
            isGrounded = false;
            isOnSand = false;
        }
    }
    #endregion

    #region Speed up control
    /// <summary>
    /// With a multiplier of 2 and moveSpeed 5, the cap becomes 10 and max accel doubles for one
    /// second. Killing the earlier sequence makes repeated boosts restart the one-second window.
    /// </summary>
    public void OnSpeedUp(float NOS_Multiplier)
    {
        FC_AudioController.Instance.OnGetPowerUp();

        isOverrideSpeed     = true;
        debug_accel         *= NOS_Multiplier;
        debug_max_accel     = mSetting.MaxAccelPower * NOS_Multiplier;
        debug_max_speed     = mSetting.moveSpeed * NOS_Multiplier;

        if (speedUpSeq != null)
        {
            if (speedUpSeq.IsActive())
            {
                speedUpSeq.Kill();
            }
        }

        speedUpSeq          = DOTween.Sequence();
        speedUpSeq.InsertCallback(1f, ResetSpeed);
    }
    /// <summary>
    /// Restores base caps, sets acceleration to its maximum and eases speed to the base cap over
    /// one second.
    /// </summary>
    private void ResetSpeed()
    {
        isOverrideSpeed     = false;

        debug_max_accel     = mSetting.MaxAccelPower;
        debug_max_speed     = mSetting.moveSpeed;
        debug_accel         = debug_max_accel;
        
        SetMoveSpeedTo(debug_max_speed);
    }
    private void SetMoveSpeedTo(float target)
    {
        if (movingTween != null)
        {
            if (movingTween.IsActive())
            {
                movingTween.Kill();
            }
        }

        movingTween = DOTween.To(() => currentSpeed, x => currentSpeed = x, target, 1f).SetEase(Ease.InSine);
    }
    #endregion

    #region Backward Move Control
    /// <summary>
    /// Pushes mostly upward with a random horizontal lean and adds random spin;
    /// ForceMode.Acceleration ignores the rigidbody's mass.
    /// </summary>
    public void OnExplode()
    {
        FC_AudioController.Instance.OnCarImpact();

        Vector3 randomDirection = new Vector3(Random.Range(0f, 0.5f), 1f, Random.Range(0f, 0.5f));
        Vector3 randomRotationDir = new Vector3(Random.Range(0f, 0.5f), Random.Range(0f, 0.5f), Random.Range(0f, 0.5f));

        mRigid.AddForce(randomDirection * ExplosionForce, ForceMode.Acceleration);
        mRigid.AddTorque(randomRotationDir * ExplosionTorque, ForceMode.Acceleration);
    }
    /// <summary>
    /// Override stays on while reversing so steering input does not brake the reverse.
    /// </summary>
    public void SetMoveDir_Backward()
    {
        currentSpeed        = startingSpeed;
        debug_accel         = mSetting.MinAccelPower;
        debug_max_accel     = mSetting.MaxAccelPower;
        debug_max_speed     = mSetting.moveSpeed;

        isOverrideSpeed     = true;
        SetMoveDirTo(-0.75f);
    }
    public void SetMoveDir_Forward()
    {
        currentSpeed        = startingSpeed;
        debug_accel         = mSetting.MinAccelPower;
        debug_max_accel     = mSetting.MaxAccelPower;
        debug_max_speed     = mSetting.moveSpeed;

        isOverrideSpeed     = false;
        SetMoveDirTo(1f);
    }
    /// <summary>
    /// The direction eases over 0.5 s and passes through 0, so the car briefly halts between
    /// directions. Killing movingTween stops a pending speed ease from overwriting startingSpeed.
    /// </summary>
    private void SetMoveDirTo(float target)
    {
        if (movingTween != null)
        {
            if (movingTween.IsActive())
            {
                movingTween.Kill();
            }
        }

        if (moveDirTween != null && moveDirTween.IsActive())
        {
            moveDirTween.Kill();
        }

        moveDirTween = DOTween.To(() => currentMoveDir, x => currentMoveDir = x, target, setMoveDirTime).SetEase(setMoveDirEase);
    }
    #endregion

    #region Input Controll
    /// <summary>
    /// The latest pressed side sets the steer. Releasing one side while the other is still held
    /// leaves the steer where it is; it centres only when both are released.
    /// </summary>
    public void _OnInputLeft()
    {
        isLeftPressed       = true;
        SetTurnSteerTo(-1f);
    }
    public void _OnInputRight()
    {
        isRightPressed      = true;
        SetTurnSteerTo(1f);
    }
    public void _OnInput_Out_Left()
    {
        isLeftPressed = false;
        DecideCurrentDirection();
    }
    public void _OnInput_Out_Right()
    {
        isRightPressed = false;
        DecideCurrentDirection();
    }

    private void DecideCurrentDirection()
    {
        if (!isLeftPressed && !isRightPressed)
        {
            SetTurnSteerTo(0f);
        }
    }
    /// <summary>
    /// isSteering changes at once, so braking starts before currentSteer reaches its target over
    /// steerTurnTime.
    /// </summary>
    private void SetTurnSteerTo(float target)
    {
        if (steeringTween != null)
        {
            if (steeringTween.IsActive())
            {
                steeringTween.Kill();
            }
        }

        if (target != 0f)
        {
            isSteering = true;
        }
        else
        {
            isSteering = false;
        }

        steeringTween = DOTween.To(() => currentSteer, x => currentSteer = x, target, mSetting.steerTurnTime).SetEase(Ease.Linear);
    }
    #endregion
}
