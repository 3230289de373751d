/*
 * Moves a dropped torpedo: it does nothing until Fire sets act. In flight it tracks its rigidbody
 * speed and keeps simBomb disarmed. Entering a layer 4 trigger spawns a splash, switches to
 * kinematic surface running and schedules arming and self-destruction.
 */
using UnityEngine;

public class SimTorpedo : MonoBehaviour {
	public SimBomb simBomb;
	public float ASL;
	public float forwardSpeed_ms;
	public float maxForwardSpeed_ms = 22f;
	public float engineDuration_s = 100f;
	public GameObject waterTrail;
	public GameObject waterImpactSplash;
	public bool act;

	Transform tSeaLevel;
	Transform t;

	bool submergeMode;

	void Start () {
		waterTrail.SetActive(false);
		t = transform;
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
	}

	void Fire () {
		act = true;
	}
	
	void FixedUpdate () {
		if (!act) {
			return;
		}

		if (submergeMode) {
			GetComponent<Rigidbody>().isKinematic = true;
			t.eulerAngles = new Vector3(0f, t.eulerAngles.y, 0f);
			// Time.deltaTime as the blend factor gives an easing approach: at a 0.02 s step, 10
			// m/s becomes 10 + 12 × 0.02 = 10.24.
			forwardSpeed_ms = Mathf.Lerp(forwardSpeed_ms, maxForwardSpeed_ms, Time.deltaTime);
			t.Translate(Vector3.forward * forwardSpeed_ms * Time.deltaTime);
			// Height is pinned to the sea level transform each step.
			t.position = new Vector3(t.position.x, tSeaLevel.position.y, t.position.z);
		}
		else {
			forwardSpeed_ms = GetComponent<Rigidbody>().velocity.magnitude;
			// Re-cleared every airborne step; only TurnOnWaterTrail arms it.
			simBomb.isArmed = false;
		}

	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == 4 && act) { // Water
			GameObject g = Instantiate(waterImpactSplash, transform.position, Quaternion.identity) as GameObject;
			g.transform.parent = transform;

			// Arming waits one second after impact.
			Invoke("TurnOnWaterTrail", 1f);
			Invoke("DestroyTorpedo", engineDuration_s);
			GetComponent<AudioSource>().Stop();
			submergeMode = true;
		}
	}

	void DestroyTorpedo(){
		Destroy(gameObject);
	}

	void TurnOnWaterTrail(){
		simBomb.isArmed = true;
		waterTrail.SetActive(true);
	}




}
