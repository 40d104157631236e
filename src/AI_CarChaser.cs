/*
 * Drives a wheeled chaser car toward a target transform through its WheelColliders. StartEngine,
 * called after SetTarget, places the car at a random offset from the target and turns on
 * physics-step driving. AutoMove chooses a steer sign and motor torque, pushes them to the wheels
 * and caps speed, while DecideBackwards watches for the car being stuck. When stuck, _OnBack runs
 * a DOTween timeline that changes brake and accelDirection, and AutoMove reads those fields on
 * later steps. A car more than 15 units from its target raises the chaser-out event and
 * deactivates itself.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class AI_CarChaser : MonoBehaviour {
    public float enginePower = 12f;
    public float maxSteer = 30;
    public float maxSpeed = 10;

    public Rigidbody mRigid;
    public Transform mCenterOfMass;
    public FC_BemperChaser mBemper;

	public WheelCollider[] front_wheels;
    public WheelCollider[] back_wheels;

    Transform target;
    bool isChasing=false;
    float minSearchAngle = 10;

    /// <summary>
    /// Timeline of the back-off manoeuvre; isCanBack blocks a new one until it ends or the bumper
    /// reports a hit.
    /// </summary>
    Sequence backOff;
    bool isCanBack = true;

    Vector3 desiredVel = new Vector3(0, 1, 2);
    Vector3 forwardVel = new Vector3(0, 1, -2);
    float steer = 0;
    float turnDirection;
    float vectorAngle;
    float brake = 0;
    float currentVelocity = 0;
    float targetDistance;
    float forwardPower;
    /// <summary>
    /// Sign and scale of motor torque: 1 is forward, 0 is the back-off brake and -2 is reverse at
    /// twice the engine power.
    /// </summary>
    float accelDirection = 1;
    float stopTimer;

    public void SetTarget (Transform chaseTarget) {
        target = chaseTarget;
    }

    public void StartEngine () {
        if (maxSpeed < 2) {
            maxSpeed = 10;
        }
        isChasing = true;
        isCanBack = true;
        mRigid.centerOfMass = mCenterOfMass.localPosition;
        mBemper.SetUpBemper(OnHitSomething);
        ResetCar();
    }

    void OnHitSomething () {
        isCanBack = true;
    }

    public void StopEngine () {
        isChasing = false;
        // Brake torque scales with body mass, so a mass of 1500 gives 150.
        brake = mRigid.mass * 0.1f;
        for (int i = 0; i < front_wheels.Length; i++) {
            front_wheels[i].brakeTorque = brake;
            front_wheels[i].steerAngle = 0;
        }
        for (int i = 0; i < back_wheels.Length; i++) {
            back_wheels[i].brakeTorque = brake;
            back_wheels[i].motorTorque = 0;
        }
    }

    void ResetCar () {
        brake = 0;
        stopTimer = 0;
        accelDirection = 1;
        isCanBack = true;
        float min = 7;
        float max = 10;
        // Each axis offset is 7 to 10 units with a random sign, and the car goes to target minus
        // offset. So x 8 and z -9 put it 8 units toward -x and 9 toward +z of the target.
        float x_pos = UnityEngine.Random.Range(min, max);
        float z_pos = UnityEngine.Random.Range(min, max);
        float random_x = UnityEngine.Random.Range(0, 100);
        if (random_x > 50) {
            x_pos = -x_pos;
        }
        float random_z = UnityEngine.Random.Range(0, 100);
        if (random_z > 50) {
            z_pos = -z_pos;
        }
        transform.rotation = Quaternion.identity;
        transform.position = new Vector3(target.position.x - x_pos, 0.01f, target.position.z - z_pos);
    }

    void Update () {
        Debug.DrawRay(transform.position, desiredVel * 2, Color.blue);
        Debug.DrawRay(transform.position, forwardVel * 2, Color.red);
    }

    void FixedUpdate () {
        if (isChasing) {
            AutoMove();
            DecideBackwards();
        }
    }

    void AutoMove () {
        currentVelocity = mRigid.velocity.magnitude;
        desiredVel = (target.position - transform.position).normalized;
        forwardVel = transform.forward.normalized;
        targetDistance = Vector3.Distance(transform.position, target.position);
        DecideTurnDirection();
        steer = maxSteer * turnDirection;
        if (targetDistance > 2) {
            forwardPower = enginePower * accelDirection;
            // A zero direction is the back-off's braking phase: the brake holds until it reverses.
            if (accelDirection != 0) {
                brake = 0;
            }
        } else {
            forwardPower = 0;
        }
        CarMotor();
        CapMaxSpeed();
        if (targetDistance > 15) {
            RespawnThisCar();
        }
    }
    void CarMotor () {
        for (int i = 0; i < front_wheels.Length; i++) {
            front_wheels[i].brakeTorque = brake;
            front_wheels[i].steerAngle = steer;
        }
        for (int i = 0; i < back_wheels.Length; i++) {
            back_wheels[i].brakeTorque = brake;
            back_wheels[i].motorTorque = forwardPower;
        }
    }

    void CapMaxSpeed () {
        // Over the cap, speed is set to 98% of maxSpeed in the current direction, for example 9.8
        // for a cap of 10.
        if (currentVelocity > maxSpeed) {
            mRigid.velocity = maxSpeed * 0.98f * mRigid.velocity.normalized;
        }
    }

    void DecideTurnDirection () {
        vectorAngle = GetAngleFromVector2Dir(new Vector2(forwardVel.normalized.x, forwardVel.normalized.z), new Vector2(desiredVel.normalized.x, desiredVel.normalized.z));
        // Angles run 0 to 360 counterclockwise in the x-z plane seen from above. From 10 to 180
        // the target is on the left and steer is negative, from 180 to 350 it is on the right, and
        // within 10 degrees of straight ahead the wheels stay straight. With maxSteer 30, a target
        // 30 degrees left gives steer -30.
        if (vectorAngle > minSearchAngle && vectorAngle < 180) {
            turnDirection = -1;
        } else if (vectorAngle > 180 && vectorAngle < 360 - minSearchAngle) {
            turnDirection = 1;
        } else {
            turnDirection = 0;
        }
    }

    float GetAngleFromVector2Pos (Vector2 from, Vector2 to) {
        return Mathf.Atan2((to.y - from.y), (to.x - from.x));
    }

    float GetAngleFromVector2Dir (Vector2 from, Vector2 to) {
        float angle = Vector2.Angle(from, to);
        //Cross returns in an axex that is not x,y - just z which we can use to determine which side of the true axis it is on
        if (Vector3.Cross(from, to).z < 0) {
            angle = 360 - angle;
        }
        return angle;
    }

    void DecideBackwards () {
        // In FixedUpdate Time.deltaTime is the fixed step, so stopTimer counts seconds spent at or
        // below 2.2 units per second.
        if (mRigid.velocity.magnitude <= 2.2f ) {
             stopTimer += Time.deltaTime;
            
        if (stopTimer > 1) {
            // Backing off needs both more than a second of being slow and a nonzero bumper total,
            // so a car that is only slow in open space does not reverse.
            if (mBemper.getTotal() > 0) {
                 _OnBack();
            }
        }    
        } else {
            stopTimer = 0;
        }
    }

    public void _OnBack () {

        if (isCanBack) {
            isCanBack = false;
            if (backOff != null && backOff.IsActive()) {
                backOff.Kill(false);
            }
            backOff = DOTween.Sequence();

            // Brake at 0, reverse from 0.5 to 1.5 seconds, drive forward from 1.5, and allow a new
            // back-off at 5.5.
            backOff.InsertCallback(0, ForceBreak);
            backOff.InsertCallback(0.5f, ReverseAccel);
            backOff.InsertCallback(1.5f, ForwardAccel);
            backOff.InsertCallback(5.5f, ResetBackFunction);
           
        }
    }
    void ForceBreak(){
        // The motor stays off and the brake on until ReverseAccel, half a second later.
        accelDirection = 0;
        brake = mRigid.mass * 0.1f;
        for (int i = 0; i < back_wheels.Length; i++) {
            back_wheels[i].brakeTorque = brake;
            back_wheels[i].motorTorque = 0;
        }
    }

    void ReverseAccel () {
        brake = 0;
        accelDirection = -2;
        
    }

    void ForwardAccel () {
        brake = 0;
        accelDirection = 1;
    }

    void ResetBackFunction () {
        isCanBack = true;
    }

    void RespawnThisCar () {
        FC_Event.OnChaserOut();
         gameObject.SetActive(false);
    }
}
