/*
 * Jitters local x and y randomly for a set number of frames, shrinking the strength each frame;
 * the public methods only set strength and frame count for Update to play out.
 */
using UnityEngine;

public class cameraShaking: MonoBehaviour
{
	private float magnitude = 0; //  设置震动大小

	private float counter = 0; //计时器

	private Transform t;

	private Vector3 orgPos;

	private float vibFreq = 30f;
	
	void Start ()
	{
		t = transform;
		// Idle frames reset to this position, so other changes to the local position get
		// overwritten.
		orgPos = t.localPosition;
	}
	
	void Update ()
	{
				
		if (counter > 0) {
			
			float x=0;
			float y=0;
			float z=0;
			x = Random.Range (-magnitude, magnitude);
			y = Random.Range (-magnitude, magnitude);
			z = Random.Range (-magnitude, magnitude);
				
			t.localPosition = new Vector3 (orgPos.x + x, orgPos.y +y, orgPos.z);
			counter--; //循环次数
			// After 30 frames the strength is about mag/17.
			magnitude  =magnitude /1.1f; //震动衰减
				
		} else {
			t.localPosition = orgPos;
		}
	}

	public void ShakeCameraInOneSecond (float mag)
	{
		magnitude = mag; //震动强度
		counter = 1 * vibFreq; //循环次数
	}
	
	public void ShakeCameraIn3Second (float mag)
	{
		magnitude = mag;
		counter = 3 * vibFreq;	 //三秒
	}
	
	public void ShakeCamera (float duration)
	{
		// For example, a duration of 500 gives strength 0.05 over 500 frames.
		magnitude = duration / 10000;
		counter = duration;
	}

}
