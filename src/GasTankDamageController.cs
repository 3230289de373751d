/*
 * Turns a fuel tank's health percentage, read from the PartialDamageController on the same object,
 * into fire and explosion stages. Damage arrives by message. In the fire band the tank spawns
 * smoke and asks StateSyncNET on the main rigidbody to show the fire on remote copies. It also
 * starts a one-second timer that keeps draining health until the explosion band is reached.
 * SetRigidbodyRef must run before the first fire, and RePair puts out a fire that has not yet
 * exploded.
 */
using UnityEngine;

public class GasTankDamageController : MonoBehaviour
{
	/// <summary>
	/// Static, so the value is shared by every tank; Start raises it to 75 when any one tank has
	/// isEasyToCatchFire, which widens the fire band for all of them.
	/// </summary>
	public static float maxFireDamage = 50;
	public static float maxExplodeDamage = 10;
	public bool isEasyToCatchFire;
	public bool reportCrashWhenOnFire = true;
	public GameObject[] fire_smoke_prefabs;
	public PartBreakableController[] partBreaks;
	public GasTankDamageController[] otherGasTanks;

	PartialDamageController damageController;
	StatTextManager statsText;
	bool fireEffect;
	bool isExplode;
	public bool isAI;
	Rigidbody mainRigid;

	void SetRigidbodyRef(Rigidbody rig)
	{
		mainRigid = rig;
	}

	void SetAIAircraft()
	{
		isAI = true;
	}

	// Use this for initialization
	void Start ()
	{
		if (!isAI) {
			statsText = FindObjectOfType(typeof(StatTextManager)) as StatTextManager;
		}
		damageController = GetComponent<PartialDamageController>();
		if (isEasyToCatchFire) {
			maxFireDamage = 75;
		}
	}

	/// <summary>
	/// The argument is ignored; the stage comes only from health. With the defaults, health from 10
	/// up to just under 50 starts a fire once, and below 10 explodes once.
	/// </summary>
	void Damage(Vector2 vDamage)
	{
		if (damageController.simDamage == null) {
			return;
		}
		float healthPercent = damageController.myHealthPercentage;
		
		if (healthPercent < maxFireDamage && healthPercent >= maxExplodeDamage) {
			if (!fireEffect) {
				fireEffect = true;
				if (statsText) {
					statsText.AddText("Gas tank on fire");
				}
				// Each tick removes one point and reruns Damage, so a tank catching fire at 30
				// percent explodes about 20 seconds later.
				InvokeRepeating("Timer", 1, 1);
				ExecuteFireEffect();
				mainRigid.GetComponent<StateSyncNET>().ExecuteFireEffect(transform.name);
				if (reportCrashWhenOnFire) {
					damageController.simDamage.BroadcastMessage("CrashReport");
				}
				if (isAI) {
					damageController.simDamage.BroadcastMessage("TransferLeader", SendMessageOptions.DontRequireReceiver);
					Invoke("LateEject", Random.Range(5, 10));
				}
			}
		} else if (healthPercent < maxExplodeDamage && damageController.simDamage && !isExplode) {
			isExplode = true;
			if (partBreaks.Length == 0)
				damageController.simDamage.BroadcastMessage("ExecuteExplode", SendMessageOptions.DontRequireReceiver);
			else {
				// Parts get BreakAway(false), so a part set to break only on explosion stays
				// attached.
				foreach (PartBreakableController part in partBreaks) {
					part.BroadcastMessage("BreakAway", false, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	void LateEject()
	{
		// Ejects only when every other listed tank is also burning; an empty list ejects straight
		// away.
		foreach (GasTankDamageController g in otherGasTanks) {
			if (!g.fireEffect)
				return;
		}
		damageController.simDamage.BroadcastMessage("EjectNow");
	}
	void ExecuteFireEffect()
	{
		foreach (GameObject smoke_prefab in fire_smoke_prefabs) {
			GameObject smoke = Instantiate(smoke_prefab, transform.position, transform.rotation) as GameObject;
			smoke.transform.parent = transform;
			smoke.transform.localPosition = Vector3.zero;
		}
	}

	void REMOTE_ExecuteFireEffect(string partName)
	{
		if (partName == transform.name) {
			ExecuteFireEffect();
		}
	}

	void Timer()
	{
		damageController.myHealthPercentage--;
		Damage(Vector2.zero);
	}
	void Explode()
	{
		isExplode = true;
	}

	/// <summary>
	/// An exploded tank stays as it is; otherwise the burn timer stops, spawned fire effects are
	/// removed and the tank can catch fire again.
	/// </summary>
	void RePair()
	{
		if (isExplode) {
			return;
		}
		if (IsInvoking("Timer")) {
			CancelInvoke("Timer");
		}
		fireEffect = false;
		for (int i = 0; i < transform.childCount; i++) {
			Destroy(transform.GetChild(i).gameObject);
		}
	}
}
