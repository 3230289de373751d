/*
 * Each frame moves this object's local position a fraction, deltaTime * 2, of the remaining gap
 * toward tTarget's local position.
 */
using UnityEngine;

public class LerpToPosition : MonoBehaviour {

	public Transform tTarget;

	Transform t;

	float lerpSpeed = 2.0f;
	
	void Start(){
		t = transform;
	}

	void Update(){
		t.localPosition = Vector3.Lerp(t.localPosition, tTarget.localPosition, Time.deltaTime * lerpSpeed);
	
	}
}
