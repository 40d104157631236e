/*
 * Chases a target transform by steering toward it, leaving the driving to FC_ChaserMotor and the
 * damage to FC_ChaserHealth. StartEngine fetches those components through ResetCar, spawns the car
 * 7 to 10 units off the target on each axis, and gives it a random chase time of 20 to 60 s.
 * FixedUpdate chases while isChasing holds. After that it drives toward a point offset 50 units
 * from the target on x and z, and removes the car once it is farther than 15 units away. Health
 * calls OnCarDestroyed at zero, and removal disables the car and raises FC_Event.OnChaserOut.
 */
using UnityEngine;
using DG.Tweening;

public class FC_ChaserController : MonoBehaviour
{
    /// <summary>
    /// Dead zone in degrees around straight ahead, where steer is zero.
    /// </summary>
    private float minSearchAngle = 20;

    public bool isChasing     = false;
    public bool isCanCatchPlayer = false;

    public FC_BemperChaser mBemper;

    private FC_ChaserMotor mMotor;
    private FC_ChaserHealth mHealth;
    private FC_PlayerCarMeshCreator mMeshCreator;

    private Transform targetTransform;
    private Vector3 targetPost;

    public int MaxHp;
    public float MinSpeedToCollide = 3f;

    private Vector3 desiredVel;
    private Vector3 forwardVel;
    private float targetDistance;

    private float vectorAngle;

    private float deathTimer;

    Sequence backOff;
    private bool isCanBack = false;
    private bool isBacking = false;
    private bool isPathBlocked = false;

    /// <summary>
    /// Chase span in seconds, chosen at random on each start; currentLiveTime counts fixed steps
    /// toward it.
    /// </summary>
    public float liveTime;
    public float currentLiveTime;

    Sequence waitForRespawn;
    Sequence waitTriggerSeq;

    /// <summary>
    /// Debounce: false for 0.3 s after each damaging hit.
    /// </summary>
    private bool isCanCollide = true;

    private float randomX;
    private float randomZ;
    private float randomDir;
    private Vector3 originPost;


    public void StartEngine()
    {
        DebugLog ("StartEngine");
        // Runs first because it fetches the motor, health and mesh components that the following
        // lines use.
        ResetCar ();
        mMeshCreator.SetMaterialToUnLocked();
        mBemper.SetUpBemper (OnHitSomething);
        mMotor.StartEngine();
        // On the first start ResetCar's ResetHealth runs before any maximum is stored, so health
        // is actually filled here.
        mHealth.SetUpHealth (this, MaxHp);
        isChasing = true;
        isCanCatchPlayer = true;
        liveTime = Random.Range(20f, 60f);
        currentLiveTime = 0;
    }

    public void StopEngine()
    {
        DebugLog ("StopEngine");
        isChasing = false;
        // Unity's bool test skips the motor if it was never fetched or has been destroyed.
        if(mMotor){
            mMotor.StopEngine ();
        }
    }

    public void OnLightningStrikes(){
        mHealth.OnCarDamaged (false);
    }

    void OnHitSomething(){
        isCanBack = true;
    }

    public void SetTarget(Transform chaseTarget){
        targetTransform = chaseTarget;
    }

    void ResetCar(){
        // A car that left play before its respawn timer ran out is reused here; the old timer must
        // not take it out again.
        if(waitForRespawn != null && waitForRespawn.IsActive()){waitForRespawn.Kill ();}
        if (!mMeshCreator) {
            mMeshCreator = GetComponent<FC_PlayerCarMeshCreator> ();   
        }
        if(!mMotor){
            mMotor = GetComponent<FC_ChaserMotor> ();   
        }
        if(!mHealth){
            mHealth = GetComponent<FC_ChaserHealth> ();   
        }
        mBemper.SetUpBemper (OnHitSomething);
        deathTimer = 0;
        isCanBack = true;

        mHealth.ResetHealth ();
        Vector3 temp_offset_pos = GetSpawnCoor ();
        transform.rotation = Quaternion.identity;
        transform.position = new Vector3 (targetTransform.position.x - temp_offset_pos.x, 0.01f, targetTransform.position.z - temp_offset_pos.z);
    }

    public void OnCarDestroyed(){
        // Clearing isChasing through StopEngine switches FixedUpdate to MoveAway.
        isCanCatchPlayer = false;
        StopEngine ();
        mMotor.OnExplode ();
		mMeshCreator.SetMaterialToLocked ();
        // A destroyed car leaves play after 5 s, or sooner once MoveAway finds it beyond 15 units
        // from the target.
        WaitRespawn ();
    }

    private void WaitRespawn(){
        if(waitForRespawn != null && waitForRespawn.IsActive()){waitForRespawn.Kill ();}
        waitForRespawn = DOTween.Sequence ();
        waitForRespawn.InsertCallback (5f, RespawnThisCar);
    }

    void RespawnThisCar()
    {
        StopEngine ();
        FC_Event.OnChaserOut ();
        gameObject.SetActive (false);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (isCanCollide) {
            // Reads the motor's debug_velocity rather than the contact's relative velocity, so
            // damage depends on this car's own reported speed.
            float impactVelocity = mMotor.debug_velocity;
            string otherTag = collision.gameObject.tag;
            if (otherTag == GameParam.TAG_BUILDING || otherTag == GameParam.TAG_PLAYER) {
                if(impactVelocity > MinSpeedToCollide){
                    // The player-hit flag follows the touched collider's own tag, while the filter
                    // above reads the tag of the object that the collision reports.
                    if(collision.collider.CompareTag(GameParam.TAG_PLAYER)){
                        mHealth.OnCarDamaged(true);
                    }else{
                        mHealth.OnCarDamaged(false);
                    }
                    
                    WaitTrigger ();
                }
            }
        }
    }

    private void WaitTrigger(){
        if(waitTriggerSeq != null && waitTriggerSeq.IsActive()){waitTriggerSeq.Kill ();}
        waitTriggerSeq = DOTween.Sequence ();
        isCanCollide = false;
        waitTriggerSeq.InsertCallback (0.3f, delegate
            {
                isCanCollide = true;
            });
    }

    void FixedUpdate()
    {
        if (isChasing) {
            CalculateChase ();

            // Sums fixed steps; for example, a liveTime of 30 ends the chase after about 1500
            // steps at Unity's default 0.02 s step.
            currentLiveTime += Time.fixedDeltaTime;
            if(currentLiveTime >= liveTime){
                isChasing = false;
            }

        }else{
            // Runs whenever isChasing is false: after liveTime ends, after destruction, and after
            // StopEngine.
            MoveAway();
        }

         
    }

    void MoveAway(){
        // A fixed world offset, so every departing car heads for the same side of the target.
        Vector3 targetAway = targetTransform.position + new Vector3 (50, 0, 50);
        forwardVel = transform.forward.normalized;
        desiredVel = (targetAway - transform.position).normalized;

        DecideTurnDirection ();
        mMotor.AutoMove ();
        targetDistance = Vector3.Distance (transform.position, targetTransform.position);
        if(targetDistance > 15f){
            RespawnThisCar ();
        }
    }

    void CalculateChase(){
        forwardVel = transform.forward.normalized;
        targetDistance = Vector3.Distance (transform.position, targetTransform.position);

        desiredVel = (targetTransform.position - transform.position).normalized;
        Debug.DrawRay(transform.position, desiredVel * 5, Color.red, 0);
        Debug.DrawRay(transform.position, forwardVel * 5, Color.blue, 0);
        DecideTurnDirection ();
        // Within 2 units the motor brakes instead of driving.
        if (targetDistance > 2f) {
            mMotor.AutoMove ();
        } else {
            mMotor.BrakeCar ();
        }
        // A target more than 25 units away removes the car.
        if (targetDistance > 25f) {
            RespawnThisCar ();
        }

        DecideBackwards ();
    }

    void DecideTurnDirection(){
        vectorAngle = GetAngleFromVector2Dir (
            new Vector2 (forwardVel.normalized.x, forwardVel.normalized.z),
            new Vector2 (desiredVel.normalized.x, desiredVel.normalized.z));
        
        // For example, a target to the right gives 270 and steers +1; 90 steers -1.
        if(vectorAngle > minSearchAngle && vectorAngle < 180){
            mMotor.SetSteerTo (-1);
        }else if(vectorAngle > 180 && vectorAngle < 360 - minSearchAngle){
            mMotor.SetSteerTo (1);
        }else{
            mMotor.SetSteerTo (0);
        }

    }

    float GetAngleFromVector2Pos(Vector2 from, Vector2 to)
    {
        return Mathf.Atan2 (to.y - from.y, to.x - from.x);
    }

    float GetAngleFromVector2Dir(Vector2 from, Vector2 to){
        // Vector2.Angle is unsigned; a negative cross-product z means to lies clockwise of from,
        // and the angle becomes 360 minus it.
        float ang = Vector2.Angle(from, to);
        if(Vector3.Cross(from, to).z < 0)
            ang = 360 - ang;
        return ang;
    }

    void DecideBackwards(){
        // The stuck threshold comes from the motor's MinSpeedForBack; in FixedUpdate,
        // Time.deltaTime equals the fixed step.
        if(mMotor.debug_velocity <= mMotor.MinSpeedForBack){
            deathTimer += Time.deltaTime;

            if(deathTimer > GameParam.MIN_BACKWARD_TIME && mBemper.getTotal () > 0 ){
                _OnBack ();
            }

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
        // Timeline: the motor reverses at 0, drives forward after BACKWARD_DURATION, and backing
        // is re-armed at 5.5 s unless the bumper callback re-arms it earlier.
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
        mMotor.SetMoveDir_Backward ();
    }

    void ForwardAccel(){
        isBacking = false;
        // The reset keeps the reversing time from counting toward the 5 s removal.
        deathTimer = 0;
        mMotor.SetMoveDir_Forward ();
    }

    void ResetBackFunction(){
        isCanBack = true;
    }

    void DebugLog(string msg)
    {
    }

    /// <summary>
    /// Offset x and z each lie in ±7..±10. Retries until a ray down from height 5 at the spawn point
    /// (the target minus the offset) hits a collider not tagged building, with no other exit.
    /// </summary>
    public Vector3 GetSpawnCoor(){
        Vector3 temp_coor = Vector3.zero;
        bool isSearching = true;
        float minDistance = 7;
        float maxDistance = 10;
        while(isSearching){
            randomX = Random.Range (minDistance, maxDistance);
            randomZ = Random.Range (minDistance, maxDistance);

            randomDir = Random.Range (0, 100);
            if(randomDir > 50f){
                randomX = -randomX;
            }

            randomDir = Random.Range (0, 100);
            if(randomDir > 50f){
                randomZ = -randomZ;
            }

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
}
