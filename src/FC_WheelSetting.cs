using UnityEngine;

public class FC_WheelSetting : MonoBehaviour
{
	public WheelCollider[] front_wheels; 		// Car Front Wheel Collider
	public WheelCollider[] back_wheels; 		// Car Back Wheel Collider
	public float front_wheel_offset;			// Offset Distance of the front wheel from team center
	public float back_wheel_offset;				// Offset Distance of the back wheel from team center


 	// Changing Offset
	public void SetUpWheel() {
		front_wheels[0].transform.localPosition = new Vector3(-front_wheel_offset, front_wheels[0].transform.localPosition.y, front_wheels[0].transform.localPosition.z);
		front_wheels[1].transform.localPosition = new Vector3(front_wheel_offset, front_wheels[1].transform.localPosition.y, front_wheels[1].transform.localPosition.z);
		back_wheels[0].transform.localPosition = new Vector3(-back_wheel_offset, back_wheels[0].transform.localPosition.y, back_wheels[0].transform.localPosition.z);
		back_wheels[1].transform.localPosition = new Vector3(back_wheel_offset, back_wheels[1].transform.localPosition.y, back_wheels[1].transform.localPosition.z);
	}
}
