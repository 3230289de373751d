/*
 * Drives a propeller clip's playback rate from the speed of an attached rigidbody, and swaps the
 * spinning renderer for a damaged one when damage or an explosion message arrives, until RePair
 * restores it.
 */
using UnityEngine;

public class AnimationControl : MonoBehaviour {

	public Animation ani;
	public float speed;
	public AnimationClip clip;
	public Renderer spinPropRenderer;
	public Renderer damagePropRenderer;
	public GameObject[] gameObjectsToDisableAfterDamage;

	public bool isDamaged;

	public Rigidbody mainRig;
	
	// Use this for initialization
	void Start () {
		ani[clip.name].speed = speed;
	}

	void SetRigidbodyRef(Rigidbody rig)
	{
		mainRig = rig;
	}

	void Explode()
	{
		PropDamaged();
	}

	void PropDamaged()
	{
		isDamaged = true;
		
		// The clip stays frozen only because Update skips its rate write while isDamaged is true.
		ani[clip.name].speed = 0;
		
		if(damagePropRenderer)
		{
			damagePropRenderer.enabled = true;
		}
		if(spinPropRenderer)
		{
			spinPropRenderer.enabled = false;
		}
		
		foreach(GameObject obj in gameObjectsToDisableAfterDamage)
		{
			obj.SetActive(false);
		}
	}
	
	void Update () {
		if(!isDamaged)
		{
			// The rate grows with motion. For example, speed 2 with the rigidbody moving at 8
			// gives (2+8)*10 = 100 times normal. mainRig must be assigned first, in the inspector
			// or through SetRigidbodyRef.
			ani[clip.name].speed = (speed+mainRig.velocity.magnitude)*10;
		}
	}

	void RePair()
	{
		isDamaged = false;
		
		if(damagePropRenderer)
		{
			damagePropRenderer.enabled = false;
		}
		if(spinPropRenderer)
		{
			spinPropRenderer.enabled = true;
		}
		
		foreach(GameObject obj in gameObjectsToDisableAfterDamage)
		{
			obj.SetActive(true);
		}
	}
}
