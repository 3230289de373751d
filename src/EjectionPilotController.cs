/*
 * Simulates one ejected pilot from launch to landing on a fixed timer schedule set up in Start. At
 * 0.25, 0.5, 1.75 and 1.75 plus rocketMotorTime seconds it swaps the player's camera, throws off
 * the canopy, adds a Rigidbody and fires the rocket motor, then stops the motor and arms seat
 * separation. Update pushes while the motor runs, levels and swings the body, and tracks height
 * above the SeaLevel object. Below chuteDeployAlt it drops the seat and broadcasts DeployChute,
 * which opens the chute three seconds later. Ground or water contact destroys the pilot, first
 * asking for a downed pilot when a local player lands under an open chute.
 */
using UnityEngine;
using System.Collections;

public class EjectionPilotController : MonoBehaviour {

    /// <summary>
    /// Sent as the fourth spawn argument when a local pilot lands under an open chute.
    /// </summary>
    public int PrimarySideCode;
    public float mass = 130;
    public float drag = 0.1f;
    public float angularDrag = 0.1f;
    
	/// <summary>
	/// A null or empty name skips both the spawn request and the PlayerParachuteLanded message on
	/// landing.
	/// </summary>
	public string downedPilotPrefabName = "AI_US_downed_pilot_network";
	
	public GameObject flightENV;
	
	public bool isFPVMode;
	public Transform tFPV_HeadMount;
	
	/// <summary>
	/// Seconds of thrust after SlowStart3; it also sets when SlowStart4 fires, so 1 gives a motor
	/// from 1.75 s to 2.75 s.
	/// </summary>
	public float rocketMotorTime = 1;
	private Transform t;
	public Transform tCG;
	public Transform tCamMount;
	/// <summary>
	/// Inherited launch velocity, copied to both the canopy and the pilot Rigidbody.
	/// </summary>
	public Vector3 velocity;
	public GameObject CameraPivot_prefab_3;
	
	public GameObject goCanopy;
	public GameObject goFlames;
	public GameObject goSeat;
	
	public GameObject go_1_PilotSeated;
	public GameObject go_2_ChuteOpen;

	// altitude of pilot from mean sea level
	public float ASL;
	private Transform tSeaLevel;

	/// <summary>
	/// initialForce is applied once in SlowStart3, while durationForce is added every frame the
	/// motor is active.
	/// </summary>
	public float initialForce = 100000;
	public float durationForce = 5000;

	private bool isSeatDetach;
	private bool isChuteOpen;
	
	private bool isActiveStab;
	
	public bool isRemote;
	public bool isAI;
	
	private bool isMotorAct;

	private Rigidbody rigSeat;

	public GameObject camPivot;
	private bool isTouchGround;
	
	// allow pilot stab pitch before separating parachute
	public float earlyStabFact;
	/// <summary>
	/// Set once the motor has fired and never cleared, so leveling can only begin after the motor
	/// stops.
	/// </summary>
	private bool maintainEarlyStab=false;
	private float swingFactor = 120;
    private float swingTime = 0;
    private float randomSwingStartTime ;
    private float swingSpeed = 1;
	/// <summary>
	/// Same units as ASL; seat separation waits until ASL drops below this.
	/// </summary>
	private float chuteDeployAlt = 1500;
	
	private void Start(){
        // Randomized so ejected pilots do not swing in step.
        swingFactor = Random.Range(90, 120);
        randomSwingStartTime = Random.Range(0, 3.14f);

        if (GetComponent<AudioSource>()) {
			GetComponent<AudioSource>().Play();
		}
		
		if (goFlames){
			goFlames.SetActive(false);
		}
		
		flightENV = GameObject.FindGameObjectWithTag("FlightEnvironment");
		
		t = transform;
		Invoke("SlowStart1",0.25f);
		Invoke("SlowStart2",0.5f);
		Invoke("SlowStart3",1.75f);
		Invoke("SlowStart4",1.75f + rocketMotorTime);
		
		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
		
		gameObject.AddComponent<TimedDestroy>().ApplyTime(600);
	}
	
	private void SlowStart1(){
		// Remote and AI pilots leave the local cameras and touch controls alone.
		if (isRemote || isAI){
			return;
		}

		// deactivate all other pilot cams
		if (tCamMount){
			tCamMount.tag = "EjectedPilot";
		}
		
		GameObject g = null;
		// remove existing cams
		g = GameObject.FindGameObjectWithTag("CamPivot1");
		if (g){
			Destroy(g);
		}
		
		g = GameObject.FindGameObjectWithTag("CamPivot2");
		if (g){
			Destroy(g);
		}
		
		g = GameObject.FindGameObjectWithTag("CamPivot3");
		if (g){
			Destroy(g);
		}
		
		if (!isRemote){
			// Touch controls are switched off while the ejection camera is active.
			FindObjectOfType<BasicTouchControlManager>().SetControlMode( BasicTouchControlManager.ControlMode.NONE);
			
			if (CameraPivot_prefab_3){
				camPivot = (GameObject) Instantiate(CameraPivot_prefab_3, transform.position, Quaternion.identity);
				
				// Without FPV mode the camera pivot stays unparented at the launch position.
				if (isFPVMode){
					camPivot.transform.parent = tFPV_HeadMount;
					camPivot.transform.localPosition = Vector3.zero;
				}
				
			}
		}
	}
	
	private void SlowStart2(){
		if (goCanopy){
			Rigidbody rigCanopy = goCanopy.AddComponent<Rigidbody>();
			rigCanopy.velocity = velocity;
			rigCanopy.mass = 30;
			rigCanopy.drag = 1;
			rigCanopy.AddForce(t.up * 30000);
			rigCanopy.AddForce(-t.forward * 5000);
			rigCanopy.angularVelocity = new Vector3(40,0,0);
			goCanopy.transform.parent = null;
			goCanopy.AddComponent<TimedDestroy>().timeOut = 20;
		}
		
		if (go_1_PilotSeated){
			go_1_PilotSeated.SetActive(true);
		}
		go_2_ChuteOpen.SetActive(false);
	}
	
	private void SlowStart3(){
		// The Rigidbody exists only from here on; Update touches it only while isMotorAct is true,
		// which is set below.
		gameObject.AddComponent<Rigidbody>().mass = mass;		
		GetComponent<Rigidbody>().drag = drag;
		GetComponent<Rigidbody>().angularDrag = angularDrag;
		GetComponent<Rigidbody>().velocity = velocity;
		GetComponent<Rigidbody>().centerOfMass = tCG.localPosition;
		
		// Unparents the pilot so it stops riding with the aircraft transform it was attached to at
		// spawn.
		transform.parent = null;
		GetComponent<Rigidbody>().AddForce(t.up * initialForce);
		// Random torque of 50 to 200 per axis gives each ejection a different tumble.
		GetComponent<Rigidbody>().AddTorque(Random.Range(50,200),Random.Range(50,200),Random.Range(50,200));

		isMotorAct = true;

		if (goFlames){
			goFlames.SetActive(true);
		}
		
		Time.timeScale = 1;
	}

	
	private void SlowStart4(){
		isMotorAct = false;
		
		if (goFlames){
			Destroy(goFlames);
		}
		
		// Only arms separation; the seat actually detaches in Update once altitude is low enough.
		isSeatDetach = true;
	}
	
	private void OnCollisionStay(Collision collision){
		// Guards against handling the landing again in later frames before Destroy takes effect.
		if (isTouchGround == true)
		{
            return;
		}

		// Only the first contact point is checked; layer 4 is Unity's built-in Water layer.
		if (collision.contacts[0].otherCollider.gameObject.layer == 4 || collision.contacts[0].otherCollider.gameObject.layer == 8){
			isTouchGround = true;

			if (isChuteOpen && !isRemote && !isAI && downedPilotPrefabName != null && downedPilotPrefabName != string.Empty)
			{
				// Arguments are rotation, position relative to sea level, prefab name and side
				// code, in that order.
				object[] args = new object[4];
				args[0] = t.rotation;
				args[1] = t.position - tSeaLevel.position;
				args[2] = downedPilotPrefabName;
				args[3] = PrimarySideCode;
				flightENV.BroadcastMessage("RequestSpawnSceneObject", args);

				flightENV.BroadcastMessage("PlayerParachuteLanded");
			}
			
			Destroy(gameObject);
		}
	}


	
	private void _Update()
	{
		if (isMotorAct)
		{
			GetComponent<Rigidbody>().AddForce(t.up * durationForce);
		}
	}
	
	private void Update(){

		_Update();

		if (isMotorAct && !maintainEarlyStab)
		{
			maintainEarlyStab = true;
		}

		// Slerps pitch and roll toward zero; with earlyStabFact 2 and a 0.02 s frame, each frame
		// moves 4% of the way.
		if (earlyStabFact>0 && maintainEarlyStab && !isMotorAct){
			t.rotation = Quaternion.Slerp(t.rotation,Quaternion.Euler(0,t.localEulerAngles.y,0),Time.deltaTime * earlyStabFact);
		}

		ASL = t.position.y - tSeaLevel.position.y;

		
		if (isActiveStab || isMotorAct){
            // The phase adds the random offset from Start, so pilots launched together swing
            // differently.
            swingTime = Time.time + randomSwingStartTime;

            // Decays toward 5 degrees; at 100 with a 0.02 s frame it becomes 100 + (5 − 100) ×
            // 0.005 = 99.525. Pitch and roll share one sine value, and this overrides the leveling
            // slerp for that frame.
            swingFactor = Mathf.Lerp(swingFactor, 5, Time.deltaTime * 0.25f);
            // SwingToes
            t.eulerAngles = new Vector3(
                Mathf.Sin(swingTime * swingSpeed) * swingFactor,
                t.eulerAngles.y,
                Mathf.Sin(swingTime * swingSpeed) * swingFactor);
		}
		
		// Runs once, because isSeatDetach is cleared. The seat inherits the pilot's motion, is
		// heavier and gets a backward push, and its collider is only added two seconds later.
		if (isSeatDetach && ASL < chuteDeployAlt){
			isSeatDetach = false;
			if (goSeat){
				rigSeat = goSeat.AddComponent<Rigidbody>();
				rigSeat.velocity = GetComponent<Rigidbody>().velocity;
				rigSeat.angularVelocity = GetComponent<Rigidbody>().angularVelocity;
				rigSeat.mass = 150;
				rigSeat.drag = GetComponent<Rigidbody>().drag;
				rigSeat.angularDrag = 0.5f;
				rigSeat.AddForce(-t.forward * 20000);
				Invoke("AddColliderForSeat",2);
				goSeat.transform.parent = null;
			}
			
			BroadcastMessage("DeployChute");
		}
	}
	
	/// <summary>
	/// Relies on rigSeat set in Update; it is invoked only when goSeat existed.
	/// </summary>
	private void AddColliderForSeat(){
		rigSeat.gameObject.AddComponent<BoxCollider>();
		rigSeat.gameObject.AddComponent<TimedDestroy>().timeOut = 20;
	}

	/// <summary>
	/// The camera pivot is not a child unless FPV mode is on, so it is removed explicitly.
	/// </summary>
	private void OnDestroy() {
		if (camPivot){
			Destroy(camPivot);
		}
	}
	
	/// <summary>
	/// isActiveStab starts the swing in Update, and isChuteOpen lets a landing spawn the downed
	/// pilot.
	/// </summary>
	private IEnumerator DeployChute(){
		yield return new WaitForSeconds(3);
		isActiveStab = true;
		isChuteOpen = true;
		
		if (go_1_PilotSeated){
			go_1_PilotSeated.SetActive(false);
		}
		
		go_2_ChuteOpen.SetActive(true);
		GetComponent<Rigidbody>().drag = 1f;
		GetComponent<Rigidbody>().angularDrag = 0.1f;
	}
	
	
}
