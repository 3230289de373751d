/*
 * Tracks and displays control-surface damage on one aircraft. Start caches the four airfoils from
 * SimAircraftControl so RePair can put them back. HealthUpdate rolls against the current health
 * and, on a hit, RandomControlSurfaceDamage picks a surface for PlaneDamageSync. PlaneDamageSync
 * tells SimPlaneDamage about the hit, then records the surface once, removes its airfoil from the
 * control, starts a ControlSurfaceDamage coroutine for each render piece, syncs upward and shows a
 * HUD message. RePair clears every flag, re-enables the renders, restores the airfoils and
 * destroys the smoke trails.
 */
using UnityEngine;
using System.Collections;

public class SimPlaneDamageControlSystem : MonoBehaviour {

	/// <summary>
	/// Holds smoke trails created by ControlSurfaceDamage so RePair can destroy them.
	/// </summary>
	ArrayList smokeObjectArrayList = new ArrayList();
	public GameObject damageSmokePrefab;

	public SimAircraftControl aircraftControl;
	
	public GameObject[] ail_left_renders;
	public GameObject[] ail_right_renders;
	public GameObject[] ele_renders;
	public GameObject[] rud_renders;

	public bool isAI;
	public bool isLeftAilDamaged;
	public bool isRightAilDamaged;
	public bool isElevatorDamaged;
	public bool isRudderDamaged;
	public bool isCanopyDamaged;
	
	/// <summary>
	/// Original airfoils captured in Start, kept after aircraftControl's references are nulled.
	/// </summary>
	private SimAirfoil ail_left;
	private SimAirfoil ail_right;
	private SimAirfoil ele_left;
	private SimAirfoil rudder;
	
	private StatTextManager statsText;
	
	public bool testRepair;
	
	/// <summary>
	/// Must be received before Start for the StatTextManager lookup to be skipped.
	/// </summary>
	void SetAIAircraft()
	{
		isAI = true;
	}
	
	// Use this for initialization
	void Start () {
		
		// AI aircraft leave statsText null, which the HUD check in PlaneDamageSync accounts for.
		if(!isAI) statsText = FindObjectOfType(typeof(StatTextManager)) as StatTextManager;

		if(aircraftControl)
		{
			ail_left = aircraftControl.ailLeft;
			ail_right = aircraftControl.ailRight;
			ele_left = aircraftControl.eleLeft;
			rudder = aircraftControl.rudder;
		}
	}
	
	void HealthUpdate(float health)
	{
		// Chance of damage is (threshold − health) / threshold: with threshold 50 and health 20,
		// 60 percent; health at or above the threshold never triggers it.
		if(Random.Range(0f, AirfoilDamageController.control_surface_damage_health_percentThreshold) > health)
		{
			RandomControlSurfaceDamage();
		}
	}
	
	void RandomControlSurfaceDamage()
	{
		// Values run from 1 to 7: left aileron, right aileron and rudder get 2 in 7 each, 7 does
		// nothing, and the elevator is never chosen here.
		int rand = Random.Range(1, 8);
		switch (rand)
		{
		case 1:
			PlaneDamageSync("LeftAil");
			break;
		case 2:
			PlaneDamageSync("LeftAil");
			break;
		case 3:
			PlaneDamageSync("RightAil");
			break;
		case 4:
			PlaneDamageSync("RightAil");
			break;
		case 5:
			PlaneDamageSync("Rudder");
			break;
		case 6:
			PlaneDamageSync("Rudder");
			break;
		case 7:
		default:
			break;
		}

		// An AI aircraft whose control no longer holds either aileron ejects.
		if(aircraftControl.ailRight == null && aircraftControl.ailLeft == null && isAI)
		{
			transform.BroadcastMessage("EjectNow");
		}
	}
	
	void PlaneDamageSync(string partName){
		// Sent before the already-damaged checks, so repeated hits on one surface keep shrinking
		// airfoil area in SimPlaneDamage.
		BroadcastMessage("PlanePartDamage", partName, SendMessageOptions.DontRequireReceiver);
		
		// Unknown part names keep this empty array, so no render pieces are processed.
		GameObject[] partRenders = new GameObject[0];
		
		string statMsg = string.Empty;
		
		switch (partName){
		case "LeftAil":
			if(isLeftAilDamaged)
			{
				// Returning here also skips the upward sync and the HUD message.
				return;
			}
			isLeftAilDamaged = true;
			
			partRenders = ail_left_renders;
			// Nulling the reference removes the surface from SimAircraftControl; the cached
			// airfoil lets RePair restore it.
			if(aircraftControl) aircraftControl.ailLeft = null;
			statMsg = "Left aileron damaged!";
			break;
		
		case "RightAil":
			if(isRightAilDamaged)
			{
				return;
			}
			isRightAilDamaged = true;
			
			partRenders = ail_right_renders;
			if(aircraftControl) aircraftControl.ailRight = null;
			statMsg = "Right aileron damaged!";
			break;
			
		case "Elevator":
			if(isElevatorDamaged)
			{
				return;
			}
			isElevatorDamaged = true;
			
			partRenders = ele_renders;
			if(aircraftControl) aircraftControl.eleLeft = null;
			statMsg = "Elevator damaged!";
			break;
			
		case "Rudder":
			if(isRudderDamaged)
			{
				return;
			}
			isRudderDamaged = true;
			
			partRenders = rud_renders;
			if(aircraftControl) aircraftControl.rudder = null;
			statMsg = "Rudder damaged!";
			break;
		
		default:
			break;
		}
		
		foreach(GameObject rend in partRenders)
		{
			if(rend != null)
			{
				// BroadcastMessage starts the ControlSurfaceDamage coroutine on receivers on this
				// object and its children.
				BroadcastMessage("ControlSurfaceDamage", rend);
			}
		}
		
		
		SendMessageUpwards("PlaneDamageSyncNET", partName, SendMessageOptions.DontRequireReceiver);

		// Only a non-AI aircraft with a control component and the HUD enabled shows the message.
		if(!GlobalNetwork.isNoHUD && !isAI && aircraftControl !=null)
		{
			statsText.AddText(statMsg);
		}
	}
	
	IEnumerator ControlSurfaceDamage(GameObject controlGO)
	{
		// A random delay of 0.1 to 2 seconds staggers pieces that break off together.
		yield return new WaitForSeconds(Random.Range(0.1f, 2f));
		
		controlGO.SetActive(false);

		GameObject damagedControlSurface = (GameObject) Instantiate(controlGO, controlGO.transform.position, controlGO.transform.rotation);
		// The copy is created without a parent, so setting its localScale to the original's
		// lossyScale keeps its world size.
		damagedControlSurface.transform.localScale = controlGO.transform.lossyScale;
		Utils.PartBreakOff(damagedControlSurface, 50, GetComponent<Rigidbody>().velocity);
		damagedControlSurface.SetActive(true);
		
		if(damageSmokePrefab)
		{
			GameObject smokeTrail = (GameObject) Instantiate(damageSmokePrefab, controlGO.transform.position, controlGO.transform.rotation);
			
			smokeTrail.transform.parent = transform;
	
			smokeTrail.transform.position = controlGO.transform.position;
			// Scaling the local position by 0.1 pulls the trail toward the aircraft's origin, for
			// example (4, 0, −2) becomes (0.4, 0, −0.2).
			smokeTrail.transform.localPosition = 0.1f * smokeTrail.transform.localPosition;
			
			smokeTrail.transform.localEulerAngles = controlGO.transform.localEulerAngles;
			
			smokeObjectArrayList.Add(smokeTrail);
		}
	}

	void RePair(){
		isLeftAilDamaged = false;
		isRightAilDamaged = false;
		isElevatorDamaged = false;
		isRudderDamaged = false;
		isCanopyDamaged = false;
	
		foreach(GameObject obj in ail_left_renders)
		{
			obj.SetActive(true);
		}
		foreach(GameObject obj in ail_right_renders)
		{
			obj.SetActive(true);
		}
		foreach(GameObject obj in ele_renders)
		{
			obj.SetActive(true);
		}
		foreach(GameObject obj in rud_renders)
		{
			obj.SetActive(true);
		}
		
		if(aircraftControl)
		{
			aircraftControl.ailLeft = ail_left;
			aircraftControl.ailRight = ail_right;
			aircraftControl.eleLeft = ele_left;
			aircraftControl.rudder = rudder;			
		}
		
		// Trails are destroyed first and the list cleared afterwards, so the next damage starts
		// with an empty list.
		for (int i = 0; i < smokeObjectArrayList.Count; i++)
		{
			GameObject currentSmoke = (GameObject) smokeObjectArrayList[i];
			Destroy(currentSmoke);			
		}
		smokeObjectArrayList.Clear();
	}
}
