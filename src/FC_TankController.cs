/*
 * Drives the player's front car. It caches sibling setting, motor, health and mesh components in
 * Awake and listens to global game events while enabled. The level controller calls SetCar to load
 * stats, Reset to respawn, and StartEngine to begin a run. While the run lasts, Update watches for
 * the car stalling near one spot; time spent there grows a shared timer that either starts a timed
 * reverse when the path is blocked or ends the game as busted or wasted. Collisions damage health
 * and slow the motor, with a one-second cooldown between hits.
 */
using System;
using UnityEngine;
using DG.Tweening;

// ============================== CONTENTS ================================
/// 
/// - Main tank front car controller.
/// - Trigger other tanks motor, controll, and collision components
/// 
/// ========================================================================

public class FC_TankController : MonoBehaviour
{
    /// <summary>
    /// This is the motor's commanded speed, not the measured debug_velocity.
    /// </summary>
    public float CurrentCarSpeed
    {
        get { return mMotor.currentSpeed; }
    }
    /// <summary>
    /// Stays false for two seconds after StartEngine (see WaitCanDie), so a stall at the start
    /// cannot end the game.
    /// </summary>
    public bool isCanDie;
    public FC_NearestCarChecker nearCarCheck;
    public string currentCarID;

    #region Private Variable
    private FC_Tank_Setting     mSetting;
    private FC_TankMotor        mMotor;
    private FC_TankHealth       mHealth;
    private FC_PlayerCarMeshCreator     mMesh;

    /// <summary>
    /// Position where the car last dropped to stall speed; Vector3.zero means no spot is being
    /// tracked.
    /// </summary>
    private Vector3 lastCarPost = Vector3.zero;
    private Sequence backOff;
    /// <summary>
    /// Seconds spent within MIN_LAST_DISTANCE of lastCarPost; shared by the back-off and the
    /// busted/wasted checks.
    /// </summary>
    private float deathTimer;

    /// <summary>
    /// Cleared for one second after each counted collision so one impact is not counted several
    /// times.
    /// </summary>
    private bool isCanCollide;
    private bool isGameRunning = false;
    /// <summary>
    /// isCanBack lets _OnBack start a new reverse; isBacking is true from the reverse start until
    /// ForwardAccel runs.
    /// </summary>
    private bool isCanBack = false;
    private bool isBacking = false;
    private bool isPathBlocked = false;
    private float distanceFromLastCarPost;

    private Sequence waitTriggerSeq;
    private Sequence waitCanDieSeq;
    #endregion

    public FC_TankMotor GetCarMotor()
    {
        return mMotor;
    }


    #region Unity Method
    private void Awake()
    {
        mSetting    = GetComponent<FC_Tank_Setting>();
        mMotor      = GetComponent<FC_TankMotor>();
        mHealth     = GetComponent<FC_TankHealth>();
        mMesh       = GetComponent<FC_PlayerCarMeshCreator>();
    }
    private void OnEnable()
    {
        FC_Event.OnBemperHitE               += FC_Event_OnBemperHitE;
        FC_Event.OnGameEndedE               += FC_Event_OnGameEndedE;
        FC_Event.OnLighningStrikePlayerE    += FC_Event_OnLighningStrikePlayerE;
        FC_Event.OnGetPowerUpE              += FC_Event_OnGetPowerUpE;
    }
    private void OnDisable()
    {
        FC_Event.OnBemperHitE               -= FC_Event_OnBemperHitE;
        FC_Event.OnGameEndedE               -= FC_Event_OnGameEndedE;
        FC_Event.OnLighningStrikePlayerE    -= FC_Event_OnLighningStrikePlayerE;
        FC_Event.OnGetPowerUpE              -= FC_Event_OnGetPowerUpE;
    }
    #endregion

    #region Event Trigger
    /// <summary>
    /// A positive value marks the path as blocked. It re-arms backing only when no reverse is in
    /// progress, so a hit during a reverse cannot restart it.
    /// </summary>
    private void FC_Event_OnBemperHitE(int newValue)
    {
        if (newValue > 0)
        {
            isPathBlocked = true;
            if (!isBacking)
            {
                isCanBack = true;
            }
        }
        else
        {
            isPathBlocked = false;
        }
    }
    /// <summary>
    /// Kills the back-off sequence so its pending callbacks cannot change the motor's direction
    /// after the engine has been told to stop.
    /// </summary>
    private void FC_Event_OnGameEndedE(DEATH_TYPE deathType)
    {
        isGameRunning = false;
        if (backOff != null && backOff.IsActive())
        {
            backOff.Kill();
        }
        mMotor.StopEngine();

        if (deathType == DEATH_TYPE.WASTED)
        {
            mMesh.SetMaterialToLocked();
        }

        FC_Event.OnShake_Impact();
    }
    private void FC_Event_OnLighningStrikePlayerE()
    {
        mHealth.OnCarDamaged();
        FC_Event.OnShake_Impact();
    }
    private void FC_Event_OnGetPowerUpE()
    {
        mMotor.OnSpeedUp(mSetting.NOS_Multiplier);
    }
    #endregion

    #region Controller
    // =============== Called By Level Controller ===================== // 
    public void StartEngine()
    {
        // Starts the two-second grace first so isCanDie is already false when the run begins.
        WaitCanDie();

        isCanCollide    = true;
        isCanBack       = true;
        isGameRunning   = true;

        // Health receives the motor reference here; it needs it to call OnExplode when health
        // reaches zero.
        mHealth.SetMaxHealth(mSetting.MaxCarHealth, mMotor);
        mMotor.StartEngine(mSetting);
    }
    /// <summary>
    /// Loads a car's stats into the shared setting component. StartEngine reads that component, so
    /// call this first for the stats to apply. The same id returns at once, and currentCarID must
    /// already hold a string.
    /// </summary>
    public void SetCar(string car_id)
    {
        if (currentCarID.Equals(car_id))
        {
            return;
        }

        if (!mMesh)
        {
            mMesh = GetComponent<FC_PlayerCarMeshCreator>();
        }

        GameCarData carData     = FC_GameCarData.Instance.GetCarData_OnCarID(car_id);

        // These four values overwrite the setting; the hidden tuning fields keep whatever they
        // held.
        mSetting.moveSpeed      = carData.Move_Speed;
        mSetting.turnSpeed      = carData.Turn_Speed;
        mSetting.MaxCarHealth   = carData.Max_Health;
        mSetting.MaxAccelPower  = carData.Max_AccelPower;

        currentCarID            = car_id;

        mMesh.SpawnMesh(car_id);
        // Sizes the box collider from the newly spawned mesh.
        mMesh.GetColliderValues(GetComponent<BoxCollider>());
        mMesh.SetMaterialToXRay();
    }
    /// <summary>
    /// Respawns the car for a new run. Cached components are fetched again if missing, the motor
    /// and health are reset, all back-off and stall state is cleared, and the car is placed at a
    /// random spawn point.
    /// </summary>
    public void Reset()
    {
        if (backOff != null && backOff.IsActive())
        {
            backOff.Kill();
        }

        if (!mMesh)
        {
            mMesh = GetComponent<FC_PlayerCarMeshCreator>();
        }

        if (!mMotor)
        {
            mMotor = GetComponent<FC_TankMotor>();
        }

        if (!mHealth)
        {
            mHealth = GetComponent<FC_TankHealth>();
        }

        mMesh.SetMaterialToXRay();

        mMotor.Reset();
        mHealth.ResetHealth();
        isCanBack           = false;
        isPathBlocked       = false;
        isBacking           = false;
        deathTimer          = 0;

        // The motor's Reset also moves this same transform, so this second random pick is the
        // final position.
        Transform spawnPoint = FC_CarSpawnerPoints.Instance.GetRandomPoints();
        transform.position  = spawnPoint.position;
        transform.rotation  = spawnPoint.rotation;

        lastCarPost         = Vector3.zero;
        distanceFromLastCarPost = 0f;
        nearCarCheck.ResetChaseCarList();
    }
    /// <summary>
    /// Takes one point of damage and throws the car with a physics impulse.
    /// </summary>
    public void OnGasTankExplosion()
    {
        mHealth.OnCarDamaged();
        mMotor.OnExplode();
    }
    // ================================================================ //

    private void Update()
    {
        if (isGameRunning)
        {
            CalculateDeath();
        }
    }
    /// <summary>
    /// Called every frame during a run. When measured speed falls to MinSpeedToBust (default 2.5),
    /// the current position is recorded once. While the car stays within MIN_LAST_DISTANCE of it,
    /// CheckDeath adds frame time to the timer. When the car leaves that radius, the timer, spot
    /// and distance are cleared and a reset event is raised. The timer keeps growing while the car
    /// is inside the radius, even if the speed climbs again.
    /// </summary>
    private void CalculateDeath()
    {
        if (mMotor.debug_velocity <= mSetting.MinSpeedToBust)
        {
            // ====================  Check can back ? ===================== //
            if (isPathBlocked && deathTimer > GameParam.MIN_BACKWARD_TIME)
            {
                _OnBack();
            }
            // ============================================================ //

            if (lastCarPost == Vector3.zero)
            {
                lastCarPost = mMotor.transform.position;
            }
        }
        
        if (lastCarPost != Vector3.zero)
        {
            distanceFromLastCarPost = Vector3.Distance(lastCarPost, mMotor.transform.position);
            if (distanceFromLastCarPost <= GameParam.MIN_LAST_DISTANCE)
            {
                CheckDeath();
            }
            else
            {
                deathTimer = 0f;
                lastCarPost = Vector3.zero;
                distanceFromLastCarPost = 0f;
                FC_Event.OnResetBustedTime();
            }
        }
    }
    /// <summary>
    /// The timer grows even during the grace period; once isCanDie turns true, the accumulated time
    /// counts at once. If an active chaser is near, the stall counts toward BUSTED, otherwise
    /// toward WASTED. Each has its own threshold, and the running time is broadcast every frame.
    /// </summary>
    private void CheckDeath()
    {
        deathTimer += Time.deltaTime;
        if (isCanDie)
        {
            if (nearCarCheck.isHaveAvailableActiveChaser())
            {
                FC_Event.OnBustedTime(deathTimer);

                if (deathTimer > GameParam.MIN_BUSTED_TIME)
                {
                    FC_Event.StopGame(DEATH_TYPE.BUSTED);
                }
            }
            else
            {
                FC_Event.OnWastedTime(deathTimer);

                if (deathTimer > GameParam.MIN_WASTED_TIME)
                {
                    FC_Event.StopGame(DEATH_TYPE.WASTED);
                }
            }
        }
    }
    /// <summary>
    /// Runs a timed reverse. At 0 s the motor turns to reverse, at BACKWARD_DURATION it turns
    /// forward again, and at 5.5 s isCanBack is re-armed. A bumper event after ForwardAccel can
    /// re-arm it sooner.
    /// </summary>
    public void _OnBack()
    {
        if (isCanBack)
        {
            isCanBack = false;
            isBacking = true;

            if (backOff != null)
            {
                if (backOff.IsActive())
                {
                    backOff.Kill();
                }
            }

            backOff = DOTween.Sequence();

            backOff.InsertCallback(0f,                          ReverseAccel);
            backOff.InsertCallback(GameParam.BACKWARD_DURATION, ForwardAccel);
            backOff.InsertCallback(5.5f,                        ResetBackFunction);
        }
    }
    private void ReverseAccel()
    {
        mMotor.SetMoveDir_Backward();
    }
    private void ForwardAccel()
    {
        isBacking = false;
        mMotor.SetMoveDir_Forward();
    }
    private void ResetBackFunction()
    {
        isCanBack           = true;
    }

    #region Collision Stuff
    /// <summary>
    /// Only buildings and chasers count. Above MinSpeedToCollide (default 3) measured speed, a hit
    /// costs one health and cuts speed; slower contact only plays a bump. Either kind starts the
    /// one-second collision cooldown.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (isCanCollide)
        {
            float forward_speed     = mMotor.debug_velocity;
            string tagName          = collision.gameObject.tag;

            if (tagName == GameParam.TAG_BUILDING || tagName == GameParam.TAG_CHASER)
            {
                if (forward_speed > mSetting.MinSpeedToCollide)
                {
                    FC_AudioController.Instance.OnCarImpact();

                    FC_Event.OnShake_Impact();
                    mHealth.OnCarDamaged();
                    mMotor.ReduceSpeedOnCollision();
                }
                else
                {
                    FC_AudioController.Instance.OnCarBump();
                    FC_Event.OnShake_Bump();
                }

                WaitTrigger();
            }
        }
    }
    #region Safety Block
    /// <summary>
    /// Kills any running cooldown first so an older callback cannot re-enable collisions before a
    /// full second has passed since this hit.
    /// </summary>
    private void WaitTrigger()
    {
        if (waitTriggerSeq != null)
        {
            if (waitTriggerSeq.IsActive())
            {
                waitTriggerSeq.Kill();
            }
        }

        waitTriggerSeq = DOTween.Sequence();
        isCanCollide = false;

        waitTriggerSeq.InsertCallback(1f, () =>
        {
            isCanCollide = true;
        });
    }
    /// <summary>
    /// Same restart pattern as WaitTrigger, with a two-second window that controls isCanDie.
    /// </summary>
    private void WaitCanDie()
    {
        if (waitCanDieSeq != null)
        {
            if (waitCanDieSeq.IsActive())
            {
                waitCanDieSeq.Kill();
            }
        }

        waitCanDieSeq   = DOTween.Sequence();
        isCanDie        = false;
        waitCanDieSeq.InsertCallback(2f, () =>
        {
            isCanDie = true;
        });
    }
    #endregion
    #endregion
    #endregion
}
