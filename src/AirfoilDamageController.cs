/*
 * Degrades one airfoil when its part takes damage: each hit shrinks wing area, and a random roll
 * that depends on health can break the control surface once. Breaking zeroes the airfoil's flap
 * and control values, reports the event through StateSyncNET and broadcasts ControlSurfaceDestroy.
 * That coroutine hides the pivot after a random delay and spawns falling debris plus optional
 * smoke. Remote copies trigger the same break by part name without reporting it again, and RePair
 * restores the state recorded at Start.
 */
using UnityEngine;
using System.Collections;

public class AirfoilDamageController : MonoBehaviour {

	PartialDamageController damageController;
	public GameObject damageSmokePrefab;
	public SimAirfoil targetAirfoil;
	public GameObject controlSurfacePivot;

    public static float control_surface_damage_health_percentThreshold = 65f;
    public static float damageFactor = 400f;

	float originalWingArea;
	GameObject smoke;


	Rigidbody mainRigid;

	StateSyncNET stateSync;

	StatTextManager statsText;

	public bool isAI = false;


	private bool controlDamaged = false;
	bool withDamageSmoke = false;

	void SetAIAircraft(){
		isAI = true;
	}

    /// <summary>
    /// stateSync is only set here, so this message has to arrive before the first surface break.
    /// </summary>
    void SetRigidbodyRef(Rigidbody rig)
    {
        this.mainRigid = rig;
		this.stateSync = mainRigid.GetComponent<StateSyncNET> ();
    }

    void Start(){

		if(!isAI){
			statsText = GameObject.FindObjectOfType<StatTextManager> ();


		}



		damageController = GetComponent<PartialDamageController> ();




		if (targetAirfoil) {
			originalWingArea = targetAirfoil.wingArea;
		}
	}

	void Damage(Vector2 vDamage){
		if (targetAirfoil) {

			// Loss per hit is health percent over damageFactor: at 80% health and a factor of 400,
			// area drops by 0.2, and it never goes below zero.
			targetAirfoil.wingArea = Mathf.Max(targetAirfoil.wingArea - damageController.myHealthPercentage/damageFactor, 0);

			// The chance rises as the part's health falls below the threshold.
			if (Random.Range (0f, control_surface_damage_health_percentThreshold) > damageController.myHealthPercentage) {

				if (!this.controlDamaged) {
					ForceDamageControlSurface (true);
				}

			}
		}

	}

	void RePair(){
		controlDamaged = false;
		if (targetAirfoil) {
			targetAirfoil.flaps_damage = 1f;
			targetAirfoil.control_damage = 1f;
			// Relies on Start having stored the original area.
			targetAirfoil.wingArea = originalWingArea;
		} 
		if (controlSurfacePivot) {
			
			controlSurfacePivot.SetActive (true);
		}

		if (smoke) {
			Destroy (smoke);
		}
	}

	void REMOTE_ControlSurfaceDestroy(string partName){

		// Only the part whose object name matches reacts; unlike ForceDamageControlSurface, these
		// paths neither set controlDamaged nor report back through stateSync.
		if (partName == this.transform.name) {
			withDamageSmoke = true;
			BroadcastMessage ("ControlSurfaceDestroy", controlSurfacePivot);
		}
	}

	void REMOTE_ControlSurfaceDestroyNoSmoke(string partName){

		if (partName == this.transform.name) {
			withDamageSmoke = false;
			BroadcastMessage ("ControlSurfaceDestroy", controlSurfacePivot);
		}
	}

	void ForceDamageControlSurface(bool _withDamageSmoke){
		if (controlDamaged) {
			return;
		}

		controlDamaged = true;

		if (statsText) {
			statsText.AddText ("Control surface damaged");
		}

        this.stateSync.ControlSurfaceDestroy(this.transform.name, _withDamageSmoke);

		this.withDamageSmoke = _withDamageSmoke;
		BroadcastMessage ("ControlSurfaceDestroy", controlSurfacePivot);
		targetAirfoil.flaps_damage = 0f;
		targetAirfoil.control_damage = 0f;
	}


	IEnumerator ControlSurfaceDestroy(GameObject controlGO){
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 2f));

		if (controlGO) {
			controlGO.SetActive (false);

			// Debris is a clone of the hidden pivot, given its world scale and the aircraft's
			// velocity when a rigidbody was supplied.
			GameObject debris = (GameObject)Instantiate (controlGO, controlGO.transform.position, controlGO.transform.rotation);
			debris.transform.localScale = controlGO.transform.lossyScale;

			if (mainRigid) {
				Utils.PartBreakOff (debris, 50, mainRigid.velocity);
			}else{
				Utils.PartBreakOff (debris, 50, Vector3.zero);
			}

			debris.SetActive (true);

			if (withDamageSmoke) {
				if (damageSmokePrefab != null && this.transform.parent != null) {
					smoke = (GameObject)Instantiate (damageSmokePrefab, controlGO.transform.position, controlGO.transform.rotation);
					smoke.transform.parent = this.transform.parent;
					smoke.transform.position = controlGO.transform.position;
					// Scaling the local position by 0.1 pulls the smoke most of the way toward the
					// parent's origin.
					smoke.transform.localPosition = 0.1f * smoke.transform.localPosition;
					smoke.transform.localEulerAngles = controlGO.transform.localEulerAngles;
				
				}
			}
		}
	}

}
