/*
 * Applies aircraft destruction effects. PlanePartDamage shrinks the lifting area of a randomly
 * chosen airfoil for a named control surface. The Damage coroutine, once health_percent reaches
 * minimumHealth, runs a destruction sequence that the isExploded flag limits to once: it starts a
 * health drain every second, explodes, jettisons tanks, retags and renames the object, adds smoke,
 * fails the engines and breaks off one random section. PlaneDamageSync first notifies parents
 * through PlaneDamageSyncNET and then applies the named effect locally.
 */
using UnityEngine;
using System.Collections;

public class SimPlaneDamage : MonoBehaviour {
	
	public GameObject[] smokeFlames;

	public GameObject[] LeftWings;
	public GameObject[] RightWings;
	public GameObject[] Engines;
	public GameObject[] Elevators;

	public GameObject[] leftWingRenders;
	public GameObject[] rightWingRenders;
	public GameObject[] rearFuseRenders;
	
	public SimDamagablePart simDamagable;
	/// <summary>
	/// Threshold compared against health_percent, so 10 means ten percent remaining.
	/// </summary>
	private float minimumHealth = 10f;

	public AudioSource alarm;
	
	private bool isExploded;
	
	public bool test;
	public bool testBig;
	public bool testSmall;
	
	void Start () {
	}
	
	void PlanePartDamage(string partName){
		GameObject targetObj = null;
		// Unrecognized part names leave targetObj null, so nothing changes.
		switch (partName){
		case "LeftAil":
			targetObj = LeftWings[Random.Range(0, LeftWings.Length)];
			break;
		case "RightAil":
			targetObj = RightWings[Random.Range(0, RightWings.Length)];
			break;
		case "Rudder":
			targetObj = Elevators[Random.Range(0, Elevators.Length)];
			break;
		case "Elevator":
			targetObj = Elevators[Random.Range(0, Elevators.Length)];			
			break;
        }
        
        if(targetObj)
		{
			SimAirfoil airfoil = targetObj.GetComponent<SimAirfoil>();

			if(airfoil)
			{
				// Area drops by health_percent divided by damageFactor, floored at zero: with
				// health_percent 40 and damageFactor 20, 2 is removed.
				airfoil.wingArea = Mathf.Max(airfoil.wingArea - (simDamagable.health_percent / AirfoilDamageController.damageFactor), 0);
			}
		}
		
	}
	
	IEnumerator Damage(Vector2 vDamage)
	{
		// Health is checked only after a half-second delay.
		yield return new WaitForSeconds(0.5f);
		
		if(simDamagable != null)
		{
			if(simDamagable.health_percent <= minimumHealth 
			   && !simDamagable.isDestroyed)
			{
				if(GetComponent<Rigidbody>())
				{
					GetComponent<Rigidbody>().angularDrag = 0f;
				}
					
				if(alarm)
				{
					alarm.Play();
				}
				
				if(!isExploded)
				{
					simDamagable.isDestroyed = true;
					
					// BurnUpdate starts after one second and repeats every second for the life of
					// this component.
					InvokeRepeating("BurnUpdate", 1f, 1f);
					
					BroadcastMessage("Explode");
					isExploded = true;
					
					// isDestroyed is cleared after ten seconds, but isExploded stays set, so later
					// Damage calls replay only the drag and alarm steps.
					Invoke("DelayAction", 10f);
					
					// jettison external fuel tanks
					BroadcastMessage("TouchTap", "tapJettison");
					
					// Only non-player wrecks move to layer 0 and lose their tag.
					if (gameObject.tag != "Player")
					{
						gameObject.layer = 0;
						gameObject.tag = "Untagged";
					}

					// The suffix is added at most once, even if the name already contains "downed"
					// in any case.
					if(!gameObject.name.ToLower().Contains("downed"))
					{
						gameObject.name = gameObject.name + "_downed";
					}
					
					PlaneDamageSync("ShowSmoke");
					
					foreach(GameObject engine in Engines)
					{
						engine.BroadcastMessage("EngineFailed", SendMessageOptions.DontRequireReceiver);
					}
					
					RandomPlaneDamage();
				}
			}
		}
	}
	
	void DelayAction()
	{
		simDamagable.isDestroyed = false;
	}

	void RandomPlaneDamage()
	{
		// The integer range excludes 4, so each of the three sections has a one-in-three chance.
		int rand = Random.Range(1, 4);
		switch (rand)
		{
		case 1:
			PlaneDamageSync("LeftWing");
			break;
		case 2:
			PlaneDamageSync("RightWing");
			break;
			
		case 3:
			PlaneDamageSync("RearFuse");
			break;
		}
	}

	void PlaneDamageSync(string partName){
		// Parents are told first through PlaneDamageSyncNET; DontRequireReceiver allows no handler
		// to exist.
		SendMessageUpwards("PlaneDamageSyncNET", partName, SendMessageOptions.DontRequireReceiver);
		
		switch (partName){
		case "LeftWing":
			foreach(GameObject go in LeftWings){
				go.SetActive(false);
			}
			foreach(GameObject go in leftWingRenders){
				// Each render piece breaks off with force 500 and the aircraft's current velocity,
				// so a Rigidbody is required here.
				Utils.PartBreakOff(go, 500, GetComponent<Rigidbody>().velocity);
			}
			break;
			
		case "RightWing":
			foreach(GameObject go in RightWings){
				go.SetActive(false);
			}
			
			foreach(GameObject go in rightWingRenders){
				Utils.PartBreakOff(go, 500, GetComponent<Rigidbody>().velocity);
			}
			break;
			
		case "RearFuse":
			foreach(GameObject go in Elevators){
				go.SetActive(false);
			}	
			
			foreach(GameObject go in rearFuseRenders){
				Utils.PartBreakOff(go, 500, GetComponent<Rigidbody>().velocity);
			}		
			break;
			
		case "ShowSmoke":
			foreach(GameObject go in smokeFlames){
				// Each smoke prefab is instantiated, parented to this aircraft and placed at its
				// origin.
				GameObject smoke = (GameObject) Instantiate(go);
				smoke.transform.parent = transform;
				smoke.transform.localPosition = Vector3.zero;
			}
			break;
		}
	}

	void BurnUpdate()
	{
		// Each tick removes 1 to 5 percent of health_total; with a total of 1000 that is 10 to 50
		// per second.
		float hpFactor = Random.Range(0.01f, 0.05f);
		simDamagable.health -= hpFactor * simDamagable.health_total;
	}
}
