/*
 * Detaches an aircraft part once its health, read from PartialDamageController, drops below
 * maxBreakDamage, or when Explode or a BreakAway message arrives. BreakAway marks the part broken
 * and may report a crash, jettison and schedule AI ejection. Unless the break came from the
 * network, it tells ancestors via _BreakAway. It then hides the listed objects and cascades to
 * child parts. Finally it gives the part its own Rigidbody, unparents it a second later and
 * destroys it after 60 seconds.
 */
using UnityEngine;

public class PartBreakableController : MonoBehaviour
{
	public GameObject[] targetGameObjects;
	public GameObject[] targetToDestroyGameObjects;
	public PartBreakableController[] childParts;
	public static float maxBreakDamage = 40;

	PartialDamageController damageController;
	public bool willReportCrashWhenBreak;
	public bool isBroken;
	public bool isBreakWhenOnlyExplode;
	public bool isAI;
	Rigidbody mainRigid;
	bool no_send_upward = false;
	
	void SetAIAircraft()
	{
		isAI = true;
	}

	// Use this for initialization
	void Start ()
	{
		damageController = GetComponent<PartialDamageController>();
	}

	void SetRigidbodyRef(Rigidbody rig)
	{
		mainRigid = rig;
	}

	void Damage(Vector2 vDamage)
	{
		if (damageController.simDamage) {
			float healthPercent = damageController.myHealthPercentage;
			if (healthPercent < maxBreakDamage && !isBroken) {
				BreakAway(false);
			}
		}
	}

	void REMOTE_BreakAway(string partName)
	{
		if (partName == transform.name) {
			// Marks the break as coming from the network so it is not sent upward again as
			// _BreakAway.
			no_send_upward = true;
			BreakAway(false);
		}
	}

	void BreakAway(bool isExplode)
	{
		// Parts flagged to break only on explosion ignore damage breaks, and isBroken stops a
		// second break, including one from the child cascade.
		if (isBreakWhenOnlyExplode && !isExplode) {
			return;
		}
		if (isBroken) {
			return;
		}
		isBroken = true;
		// Explosion breaks skip the crash report, the jettison and the _BreakAway notice.
		if (damageController.simDamage && !isExplode) {
			if (willReportCrashWhenBreak) {
				damageController.simDamage.BroadcastMessage("CrashReport");
				damageController.simDamage.BroadcastMessage("JettisonNow", SendMessageOptions.DontRequireReceiver);
				if (isAI) {
					Invoke("LateEject", Random.Range(5, 10));
				}
			}
			if (!no_send_upward) {
				SendMessageUpwards("_BreakAway", transform.name);
			}
		}

		if (willReportCrashWhenBreak && mainRigid) {
			mainRigid.BroadcastMessage("JettisonNow", SendMessageOptions.DontRequireReceiver);
			if (!mainRigid.gameObject.name.ToLower().Contains("downed")) {
				mainRigid.gameObject.name += "_downed";
			}
		}
		if (damageController.simDamage) {
			damageController.simDamage.BroadcastMessage("TurnOffFakeShadow", SendMessageOptions.DontRequireReceiver);
			damageController.simDamage.BroadcastMessage("PlayBigDamageSound", SendMessageOptions.DontRequireReceiver);
		}
		foreach (GameObject ob in targetGameObjects) {
			ob.transform.parent = transform;
		}
		foreach (GameObject ob in targetToDestroyGameObjects) {
			if(ob)
				ob.SetActive(false);
		}
		
		foreach (PartBreakableController part in childParts) {
			if(part)
				part.BreakAway(isExplode);
		}
		if(gameObject) {
			gameObject.layer = 25;
			gameObject.name += "_downed_part";
			// The collider is off while the Rigidbody is added and then turned back on; the new
			// 200 kg body takes the aircraft's velocity so the part does not stop dead.
			gameObject.GetComponent<Collider>().enabled = false;
			if(mainRigid) {
				mainRigid.ResetCenterOfMass();
			}
			if (gameObject.GetComponent<Rigidbody>() == null) {
				Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
				if(rigidbody) {
					rigidbody.mass = 200;
					if(mainRigid) {
						rigidbody.velocity = mainRigid.velocity;
					}
					rigidbody.drag = Random.Range(0.1f, 0.5f);
				}
			}
			gameObject.GetComponent<Collider>().enabled = true;
		}
		if (gameObject) {
			gameObject.AddComponent<TimedDestroy>().timeOut = 60;
		}
		// The part stays parented for one second before being released into the world.
		Invoke("SlowBreakFree", 1);
	}

	void LateEject()
	{
		damageController.simDamage.BroadcastMessage("EjectNow");
		// Sent from the aircraft, since this part has been unparented by then.
		damageController.simDamage.SendMessageUpwards("_EjectNow", SendMessageOptions.DontRequireReceiver);
	}


	void SlowBreakFree()
	{
		if(transform)
			transform.parent = null;
	}

	void Explode()
	{
		BreakAway(true);
	}

	void OnCollisionEnter(Collision collision)
	{
		// Water contact removes the part at once instead of waiting for the 60-second timer.
		if (collision.contacts.Length > 0 && collision.contacts[0].otherCollider.gameObject.layer == 4) {  // Water detection
			if(gameObject)
				Destroy(gameObject);
		}
	}
}
