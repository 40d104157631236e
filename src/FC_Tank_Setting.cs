/*
 * Per-car tuning values read by the controller, motor and health. SetCar overwrites the first four
 * from car data; the hidden fields stay serialized but are not shown in the Inspector.
 */
using UnityEngine;

public class FC_Tank_Setting : MonoBehaviour
{
    public int MaxCarHealth;
    public float MaxAccelPower;
    public float moveSpeed          = 5f;
    public float turnSpeed          = 180f;

    [HideInInspector]
    public float MinSpeedToBust     = 2.5f;
    [HideInInspector]
    public float MinSpeedToCollide  = 3f;
    [HideInInspector]
    public float AccelPower         = 0.1f;
    [HideInInspector]
    public float MinAccelPower      = 1.0f;
    [HideInInspector]
    public float steerTurnTime      = 0.5f;
    [HideInInspector]
    public float NOS_Multiplier     = 2f; 
}
