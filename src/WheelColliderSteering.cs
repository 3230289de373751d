/*
 * Each frame, turns the wheel collider by the rudder input, scaled by steerFactor and the mixer's
 * steering factor.
 */
using UnityEngine;

/// <summary>
/// AttachToWheelCollider
/// 更新車輪受控角度以操控方向
/// 內部使用
/// </summary>
public class WheelColliderSteering : MonoBehaviour
{
    public WheelCollider    wheelCollider;
    public AnimationMixer   animationMixer;
    public float            steeringAngle;
    public float            steerFactor = -7.0f;

    void Start()
    {
        gameObject.layer = 25;
    }

    void Update()
    {
        // Example: a rudder input of 1 with ouSteering at 1 gives a steer angle of -7 degrees.
        steeringAngle = animationMixer.inputRud * steerFactor * animationMixer.ouSteering;

        wheelCollider.steerAngle = steeringAngle;
    }
}
