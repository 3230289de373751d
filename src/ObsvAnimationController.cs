/*
 * Holds an AnimationMixer, per-axis sensitivities and roll, pitch and yaw values; it has no
 * methods.
 */
using UnityEngine;

public class ObsvAnimationController : MonoBehaviour {
	
	public AnimationMixer animationMixer;
	
	public float ail_Sense=1f;	
	public float ele_Sense=1f;
	public float rud_Sense=1f;
	
	public float vRoll;
	public float vPitch;
	public float vYaw;
	
	Transform t;
	
	Vector3 prevFwd;
	Vector3 prevUp;

}
