/*
 * Switches a car model's body and both wheel renderers between its normal materials and its X-ray
 * materials.
 */
using UnityEngine;

public class FC_MaterialSetter : MonoBehaviour
{
    public MeshRenderer body, wheel_front, wheel_back;

    public Material mat_body, mat_wheel, mat_body_x, mat_wheel_x;

    public void SetMaterialOn()
    {
        body.material = mat_body;
        wheel_front.material = mat_wheel;
        wheel_back.material = mat_wheel;
    }

    public void SetMaterialX()
    {
        body.material = mat_body_x;
        wheel_front.material = mat_wheel_x;
        wheel_back.material = mat_wheel_x;
    }
}
