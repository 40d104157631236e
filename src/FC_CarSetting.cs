using UnityEngine;

/// <summary>
/// Tuning of a wheel-collider car, read by FC_Chaser and FC_RaceMotor when they start.
/// </summary>
public class FC_CarSetting : MonoBehaviour
{
	public float carMass = 1500f;
	public CAR_WHEEL_DRIVE carWheelDrive = CAR_WHEEL_DRIVE.REAR_WHEEL_DRIVE;
	public float enginePower = 12f;
	public float maxSteer = 30f;
	public float maxSpeed = 10f;
	public int maxCarHealth = 8;
	public float backwardAcclMultiplier = -1f;
	public float maxTurnTime = 0.2f;
	public float downForce = 100f;
}
