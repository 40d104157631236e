/*
 * Drives an enemy car that chases a target transform with Unity wheel colliders, all in one
 * component. Awake copies tuning from the car setting component. StartEngine places the car 7 to
 * 10 units off the target on each of x and z, refills health and sets isChasing. Each FixedUpdate
 * while chasing checks for ground, steers toward the target, applies motor torque and watches for
 * being stuck, which starts a timed reverse through a DOTween sequence or removes the car.
 * Collisions and lightning take health; at zero the car brakes, and 2 s later it is disabled and
 * FC_Event.OnChaserOut is raised.
 */
using UnityEngine;
using DG.Tweening;

public class FC_Chaser : MonoBehaviour
{
    /// <summary>
    /// Gates the chase logic in FixedUpdate; StartChasing sets it and StopEngine clears it.
    /// </summary>
    public bool isChasing = false;
    /// <summary>
    /// CheckIfCarSteady recomputes this every chasing step, so it is true only while a
    /// ground-tagged collider lies within 2 units below the car.
    /// </summary>
    public bool isCanCatchPlayer = false;

    public FC_BemperChaser mBemper;
    public Transform centerOfMass;
    private FC_CarSetting carSetting;
    private FC_WheelSetting mWheels;
    private FC_PlayerCarMeshCreator meshSetting;
    public Transform targetTransform;
    public Vector3 targetPost;

    private UnityEngine.NavMeshPath mPath;
    private Rigidbody mRigid;
    private Vector3[] pathCorners;

    // Car setting
    private CAR_WHEEL_DRIVE carWheelDrive;
    private float enginePower;
    private float maxSteer;
    private float maxSpeed;
    private int MaxCarHealth;
    private float downForce;

    private Vector3 desiredVel;
    private Vector3 forwardVel;
    public float targetDistance;
    
    private float currentEnginePower;

    /// <summary>
    /// Only its magnitude matters: ReverseAccel negates the absolute value, so a positive or a
    /// negative setting both give reverse.
    /// </summary>
    private float backwardAcclMultiplier = -1f;

    private float steer = 0;
    private float turnDirection = 0;
    private float accelDirection = 0;
    private float maxTurnTime = 0.2f;
    

    /// <summary>
    /// Heading-to-target angle in degrees, from 0 up to 360, produced by GetAngleFromVector2Dir.
    /// </summary>
    private float vectorAngle;

    public float currentVelocity;
    /// <summary>
    /// Seconds spent at or below 2.2 units/s; DecideBackwards uses it to start reversing and to
    /// remove the car after 5 s.
    /// </summary>
    private float deathTimer;

    Sequence backOff;
    /// <summary>
    /// Allows one back-off at a time; _OnBack clears it, and the bumper callback,
    /// ResetBackFunction, ResetCar and StartEngine set it again.
    /// </summary>
    public bool isCanBack = false;
    /// <summary>
    /// While true, DecideTurnDirection mirrors the steering so a reversing car still swings its
    /// nose toward the target.
    /// </summary>
    public bool isBacking = false;
    public bool isPathBlocked = false;

    Sequence waitTriggerSeq;

    /// <summary>
    /// Debounce for collision damage; WaitTrigger clears it for 0.3 s after each damaging hit, so
    /// one crash with several contacts costs one point.
    /// </summary>
    private bool isCanTrigger = true;
    public float MinCollideMagnitudeToDamage = 7f;

    private int CurrentCarHealth;
    public GameObject LowDamageParticle;
    public GameObject HiDamageParticle;

    Sequence waitForRespawn;

    private float randomX;
    private float randomZ;
    private float randomDir;
    private Vector3 originPost;

    public bool isFeelingSmart;
    /// <summary>
    /// Dead zone in degrees: headings within 20 degrees either side of the target give zero steer.
    /// </summary>
    private float minSearchAngle = 20;

    void OnCollisionEnter(Collision collision)
    {
        if (isCanTrigger)
        {
            // Uses the contact's relative speed, so a car rammed while standing still also takes
            // damage. Building or player hits above MinCollideMagnitudeToDamage each cost one
            // point, and only player hits pass true, which can unlock an achievement on the kill.
            float impactVelocity = collision.relativeVelocity.magnitude;
            string otherTag = collision.gameObject.tag;
            if (otherTag == GameParam.TAG_BUILDING || otherTag == GameParam.TAG_PLAYER) {
                if (impactVelocity > MinCollideMagnitudeToDamage) {
                    if(otherTag == GameParam.TAG_PLAYER){
                        UpdateHealth(true);
                    }else{
                        UpdateHealth(false);
                    }
                    
                    WaitTrigger ();
                }
            }
        }
    }

    private void WaitTrigger(){
        // Any running lockout is killed before a new one starts, so two callbacks never overlap.
        if(waitTriggerSeq != null && waitTriggerSeq.IsActive()){waitTriggerSeq.Kill ();}
        waitTriggerSeq = DOTween.Sequence ();
        isCanTrigger = false;
        waitTriggerSeq.InsertCallback (0.3f, delegate
            {
                isCanTrigger = true;
            });
    }

    private void WaitRespawn(){
        // An earlier pending respawn is killed first, so only the latest 2 s countdown disables
        // the car.
        if(waitForRespawn != null && waitForRespawn.IsActive()){waitForRespawn.Kill ();}
        waitForRespawn = DOTween.Sequence ();
        waitForRespawn.InsertCallback (2f, RespawnThisCar);
    }

    public void OnLightningStrikes(){
        // Lightning damage never counts as a player hit, so it never triggers the achievement.
        UpdateHealth (false);
    }

    // Control Health
    private void UpdateHealth(bool hitByPlayer)
    {
        DebugLog ("UpdateHealth " + CurrentCarHealth);
        // A car that is already destroyed ignores further damage, so the death branch runs once
        // per life.
        if(CurrentCarHealth <= 0){
            return;
        }
        ParticleSpawner.Instance.SpawnParticle (transform, PARTICLE_TYPE.EXPLOSION, new Vector3 ());
        CurrentCarHealth -= 1;

        // At zero health the car stops chasing and brakes, shows the locked material and switches
        // to the heavy-damage particle, then leaves play after 2 s.
        if (CurrentCarHealth <= 0)
        {
            // Stop engine
            if(hitByPlayer){
                FC_AchievementController.Instance.AchievementTrigger (name.ToLower ());
            }
            isCanCatchPlayer = false;
            StopEngine ();
            meshSetting.SetMaterialToLocked ();
            if (LowDamageParticle != null && HiDamageParticle != null) {
                LowDamageParticle.SetActive (false);
                HiDamageParticle.SetActive (true);
            }
            // Respawn Car
            WaitRespawn ();
        }
        else
        {
            if (LowDamageParticle != null && HiDamageParticle != null)
            {
                // Thresholds are fractional: with MaxCarHealth 5, health 2 (below 2.5) turns on
                // the low particle and health 1 (below 1.25) adds the high one. With 3, health 1
                // shows only the low one, because 1 is not below 0.75.
                if (CurrentCarHealth < MaxCarHealth / 2f)
                {
                    LowDamageParticle.SetActive(true);
                }
                else
                {
                    LowDamageParticle.SetActive(false);
                }

                if (CurrentCarHealth < MaxCarHealth / 4f)
                {
                    HiDamageParticle.SetActive(true);
                }
                else
                {
                    HiDamageParticle.SetActive(false);
                }
            }   
        }
    }

    /// <summary>
    /// Passed to the bumper as its callback; it re-arms backing so a fresh bump can start another
    /// back-off.
    /// </summary>
    void OnHitSomething(){
        isCanBack = true;
    }

    public void SetTarget(Transform chaseTarget){
        targetTransform = chaseTarget;
    }

    /// <summary>
    /// Reads targetTransform, so SetTarget has to run before this.
    /// </summary>
    void ResetCar(){
        deathTimer = 0;
        accelDirection = 1f;
        isCanBack = true;

        CurrentCarHealth = MaxCarHealth;
        Vector3 temp_offset_pos = GetSpawnCoor ();
        transform.rotation = Quaternion.identity;
        // The spawn point is the target minus the offset, at height 0.01, facing world forward. An
        // offset of (8, 0.01, -9) puts the car at target x-8, z+9.
        transform.position = new Vector3 (targetTransform.position.x - temp_offset_pos.x, 0.01f, targetTransform.position.z - temp_offset_pos.z);
    }

    public Vector3 GetSpawnCoor(){
        Vector3 temp_coor = Vector3.zero;
        bool isSearching = true;
        float minDistance = 7;
        float maxDistance = 10;
        // Retries until a downward ray from height 5 at the spawn point (the target minus the
        // offset) hits a collider not tagged building; the loop has no other exit.
        while(isSearching){
            // The float overload of Random.Range is inclusive, so each axis magnitude lies in
            // 7..10.
            randomX = Random.Range (minDistance, maxDistance);
            randomZ = Random.Range (minDistance, maxDistance);

            // The integer overload excludes 100 and returns 0..99; values 51..99 flip the sign, so
            // each axis is negated with a 49% chance.
            randomDir = Random.Range (0, 100);
            if(randomDir > 50f){
                randomX = -randomX;
            }

            randomDir = Random.Range (0, 100);
            if(randomDir > 50f){
                randomZ = -randomZ;
            }

            // The ray starts 5 units up and reaches 20 units down, so it finds surfaces down to 15
            // below zero.
            originPost = new Vector3(targetTransform.position.x - randomX, 5, targetTransform.position.z - randomZ);

            RaycastHit hit;
            if (Physics.Raycast(originPost, -Vector3.up, out hit, 20.0f)) {
                if (hit.collider.tag != GameParam.TAG_BUILDING) { 
                    isSearching = false;
                    temp_coor = new Vector3 (randomX, 0.01f, randomZ);
                }
                
            }
        }

        return temp_coor;
    }

    void Awake()
    {
        InitializeCar ();
    }

    /// <summary>
    /// Components are fetched once and kept; later calls only reapply the settings.
    /// </summary>
    void InitializeCar()
    {
        DebugLog("InitializeCar");
        if (carSetting == null)
        {
            carSetting = GetComponent<FC_CarSetting>();
        }

        if (mWheels == null)
        {
            mWheels = GetComponent<FC_WheelSetting>();
        }

        if(mRigid == null){
            mRigid = GetComponent<Rigidbody>();
        }

        if(mPath == null){
            mPath = new UnityEngine.NavMeshPath ();
        }

        if(meshSetting == null){
            meshSetting = GetComponent<FC_PlayerCarMeshCreator>();
        }

        // Registers the bumper callback; StartEngine registers it again on each start.
        mBemper.SetUpBemper (OnHitSomething);

        accelDirection = 1f;
        isTurning = false;
        // Rigidbody.centerOfMass is given in the body's local space, hence localPosition.
        mRigid.centerOfMass = centerOfMass.localPosition;
        mRigid.mass = carSetting.carMass;
        carWheelDrive = carSetting.carWheelDrive;
        enginePower = carSetting.enginePower;
        maxSteer = carSetting.maxSteer;
        maxSpeed = carSetting.maxSpeed;
        MaxCarHealth = carSetting.maxCarHealth;
        backwardAcclMultiplier = carSetting.backwardAcclMultiplier;
        maxTurnTime = carSetting.maxTurnTime;
        downForce = carSetting.downForce;
        // Any top speed under 3 is replaced by 10.
        if (maxSpeed < 3f) {
            maxSpeed = 10f;
        }
    }

    public void StartEngine()
    {
        DebugLog ("StartEngine");
        isCanBack = true;
        isCanTrigger = true;
        if (LowDamageParticle != null && HiDamageParticle != null) {
            LowDamageParticle.SetActive (false);
            HiDamageParticle.SetActive (false);
        }
        meshSetting.SetMaterialToXRayEnemy ();
        mBemper.SetUpBemper (OnHitSomething);
        // ResetCar moves the car and refills health before StartChasing enables the chase logic in
        // FixedUpdate.
        ResetCar ();
        StartChasing ();
    }

    public void StopEngine()
    {
        isChasing = false;
        // Brake torque scales with mass; for example, a mass of 1500 gives 150 on every wheel, and
        // the front wheels are also straightened.
        float brake = mRigid.mass * 0.1f;

        for (int i = 0; i < mWheels.front_wheels.Length; i++)
        {
            mWheels.front_wheels[i].brakeTorque = brake;
            mWheels.front_wheels[i].steerAngle = 0;
            mWheels.front_wheels[i].motorTorque = 0;
        }

        for (int i = 0; i < mWheels.back_wheels.Length; i++)
        {
            mWheels.back_wheels[i].brakeTorque = brake;
            mWheels.back_wheels[i].motorTorque = 0;
        }
    }

    /// <summary>
    /// Reached 2 s after death, when the target is more than 25 units away, or after 5 s stuck.
    /// Velocity is zeroed so that a reactivated car starts at rest.
    /// </summary>
    void RespawnThisCar()
    {
        DebugLog ("RespawnThisCar");
        StopEngine ();
        mRigid.velocity = Vector3.zero;
        FC_Event.OnChaserOut ();
        gameObject.SetActive (false);
    }

    void StartChasing()
    {
        DebugLog ("StartChasing");
        isChasing = true;
        isCanCatchPlayer = true;
    }

    void FixedUpdate()
    {
        if (isChasing) {
            // isCanCatchPlayer is recomputed before movement, so it reflects where the car was at
            // the start of the step.
            CheckIfCarSteady ();
            CalculateChase ();
        }
    }

    void CheckIfCarSteady(){
        RaycastHit hit;
        isCanCatchPlayer = false;
        if (Physics.Raycast(transform.position, -Vector3.up, out hit, 2f)) {
            if (hit.collider.tag == GameParam.TAG_GROUND) { 
                isCanCatchPlayer = true;
            }
        }
    }

    void CalculateChase(){
        // Downforce from the car setting is added every physics step to press the car onto the
        // ground.
        mRigid.AddForce (downForce * Vector3.down);
        currentVelocity = mRigid.velocity.magnitude;

        forwardVel = transform.forward.normalized;
        targetDistance = Vector3.Distance (transform.position, targetTransform.position);

        // Heads straight at the target from the current position.
        desiredVel = (targetTransform.position - transform.position).normalized;

        DecideTurnDirection ();
        // Within 2 units the motor is not updated, and velocity instead decays by 2% per physics
        // step.
        if (targetDistance > 2f) {
            CarMotor ();
        } else {
            mRigid.velocity = mRigid.velocity * 0.98f;
        }
        // A target more than 25 units away removes the car rather than letting it catch up.
        if (targetDistance > 25f) {
            DebugLog ("targetDistance "+targetDistance);
            RespawnThisCar ();
        }

        DecideBackwards ();
    }

    /// <summary>
    /// When a building or another chaser lies within 5 units ahead, this steers toward the second
    /// NavMesh path corner, because the first corner is the car's own start. If the ray hits
    /// nothing, isFeelingSmart keeps its last value.
    /// </summary>
    void CalculateDesiredVelocity(){
        RaycastHit hit;
        if (Physics.Raycast(transform.position, forwardVel, out hit, 5f)) { 
           if (hit.collider.tag == GameParam.TAG_BUILDING || hit.collider.tag == GameParam.TAG_CHASER) {
                isFeelingSmart = true;
           }else{
                isFeelingSmart = false;
           }
        }

        if (isFeelingSmart) {
            UnityEngine.NavMesh.CalculatePath (transform.position, targetTransform.position, UnityEngine.NavMesh.AllAreas, mPath);
            pathCorners = mPath.corners;
            // Fewer than two corners means there is no usable path, so it falls back to the direct
            // heading.
            if (pathCorners.Length >= 2) {
                targetPost = pathCorners [1];
                desiredVel = (targetPost - transform.position).normalized;
            } else {
                desiredVel = (targetTransform.position - transform.position).normalized;
            }
        } else {
            desiredVel = (targetTransform.position - transform.position).normalized;
        }
    }

    void DecideTurnDirection(){
        // Only x and z are used, so slopes and height differences do not affect steering.
        vectorAngle = GetAngleFromVector2Dir (
            new Vector2 (forwardVel.normalized.x, forwardVel.normalized.z),
            new Vector2 (desiredVel.normalized.x, desiredVel.normalized.z));
        
        // For example, a car facing +z with the target on +x gives 270, which falls in 180..340
        // and steers +1 (right), while 90 steers -1. Within 20 degrees of 0 or 360, and at exactly
        // 180, steer is 0.
        if(vectorAngle > minSearchAngle && vectorAngle < 180){
            SetTurnSteerTo (-1);
        }else if(vectorAngle > 180 && vectorAngle < 360 - minSearchAngle){
            SetTurnSteerTo (1);
        }else{
            SetTurnSteerTo (0);
        }

        if (isBacking) {
            steer = maxSteer * -turnDirection;
        } else {
            steer = maxSteer * turnDirection;   
        }

    }

    float GetAngleFromVector2Pos(Vector2 from, Vector2 to)
    {
        return Mathf.Atan2 (to.y - from.y, to.x - from.x);
    }

    float GetAngleFromVector2Dir(Vector2 from, Vector2 to){
        // Vector2.Angle is unsigned (0..180). The cross product's z, from.x*to.y − from.y*to.x, is
        // negative when to lies clockwise of from, and the angle then becomes 360 minus it.
        float ang = Vector2.Angle(from, to);
        if(Vector3.Cross(from, to).z < 0)
            ang = 360 - ang;
        return ang;
    }

    // Set Steering.
    float tempTargetSteer = 0;

    /// <summary>
    /// Chase script reset target steer.
    /// </summary>
    /// <param name="target_steer">Target steer.</param>
    void SetTurnSteerTo(float target_steer)
    {
        // Skipping an unchanged target keeps the tween from restarting on every physics step.
        if (tempTargetSteer == target_steer) {
            return;
        }
        tempTargetSteer = target_steer;
        if(steeringTween != null && steeringTween.IsActive ())
            steeringTween.Kill ();

        isTurning = true;
        // With a duration of 0, turnDirection reaches the target on the tween's first update, and
        // OnComplete then clears isTurning.
        steeringTween = DOTween.To (() => turnDirection, 
            x => turnDirection = x, 
            target_steer, 
            0).SetEase (Ease.Linear)
        .OnComplete (OnCompleteTurn);
    }

    // Tweening variable
    private Tween steeringTween;
    /// <summary>
    /// True from a steer change until its tween completes; CarMotor damps speed by 1% per step
    /// while it holds.
    /// </summary>
    private bool isTurning = false;

    void OnCompleteTurn()
    {
        isTurning = false;
    }

    /// <summary>
    /// Processing CAR motor movement, AccelValue and TurnValue.
    /// </summary>
    private void CarMotor()
    {
        // accelDirection is 1 going forward and negative while backing, so the same torque code
        // drives reverse.
        currentEnginePower = enginePower * accelDirection;

        for (int i = 0; i < mWheels.front_wheels.Length; i++)
        {
            mWheels.front_wheels[i].brakeTorque = 0;
            mWheels.front_wheels[i].steerAngle = steer;
            // The drive mode chooses which axle gets torque; the other axle keeps whatever
            // motorTorque it already had.
            if (carWheelDrive == CAR_WHEEL_DRIVE.FOUR_WHEEL_DRIVE || carWheelDrive == CAR_WHEEL_DRIVE.FRONT_WHEEL_DRIVE)
            {
                mWheels.front_wheels[i].motorTorque = currentEnginePower;
            }
        }

        for (int i = 0; i < mWheels.back_wheels.Length; i++)
        {
            mWheels.back_wheels[i].brakeTorque = 0;
            if (carWheelDrive == CAR_WHEEL_DRIVE.FOUR_WHEEL_DRIVE || carWheelDrive == CAR_WHEEL_DRIVE.REAR_WHEEL_DRIVE)
            {
                mWheels.back_wheels[i].motorTorque = currentEnginePower;
            }
        }

        if (isTurning) {mRigid.velocity = 0.99f * mRigid.velocity;}
        CapMaxSpeed ();
    }

    void CapMaxSpeed()
    {
        // Uses the speed sampled at the start of CalculateChase. Above the cap, velocity is set to
        // 98% of it in the same direction, so maxSpeed 10 at 12 units/s becomes 9.8.
        if (currentVelocity > maxSpeed) {
            mRigid.velocity = maxSpeed * 0.98f * mRigid.velocity.normalized;
        }
    }

    void DecideBackwards(){
        if(mRigid.velocity.magnitude <= 2.2f){
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so deathTimer counts real
            // seconds.
            deathTimer += Time.deltaTime;

            // Backing needs both enough time stuck and a bumper reporting contact; _OnBack itself
            // ignores calls while isCanBack is false.
            if(deathTimer > GameParam.MIN_BACKWARD_TIME && mBemper.getTotal () > 0 ){
                _OnBack ();
            }

            // Five seconds stuck removes the car; because ForwardAccel resets deathTimer, the time
            // spent reversing does not count toward this.
            if(deathTimer > 5){
                 RespawnThisCar ();
            }

        }else{
            deathTimer = 0;
        }
    }

    /// <summary>
    /// Call if car collided something in back.
    /// </summary>
    public void _OnBack(){
        // Timeline: reverse at 0, forward again after BACKWARD_DURATION, and backing re-armed at
        // 5.5 s unless the bumper callback re-arms it earlier.
        if (isCanBack) {
            isCanBack = false;
            isBacking = true;
            if (backOff != null && backOff.IsActive()) {
                backOff.Kill ();
            }
            backOff = DOTween.Sequence ();

            backOff.InsertCallback (0, ReverseAccel);
            backOff.InsertCallback (GameParam.BACKWARD_DURATION, ForwardAccel);
            backOff.InsertCallback (5.5f, ResetBackFunction);
        }
    }

    void ReverseAccel(){
        accelDirection = -Mathf.Abs (backwardAcclMultiplier);
    }

    void ForwardAccel(){
        isBacking = false;
        // The reset gives the car a fresh window before DecideBackwards can reverse or remove it
        // again.
        deathTimer = 0;
        accelDirection = 1f;
    }

    void ResetBackFunction(){
        isCanBack = true;
    }

    void DebugLog(string msg)
    {
    }
}
