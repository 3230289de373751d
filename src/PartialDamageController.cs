/*
 * Tracks a health percentage for one collider of an aircraft and routes Damage messages. Remote
 * copies forward them to StateSyncRemoteNET. Local ones apply them and, on non-master clients with
 * an AI sync reference, mirror them through SyncDamage. Sibling controllers read
 * myHealthPercentage to pick their stage.
 */
using UnityEngine;
public class PartialDamageController : MonoBehaviour
{
	static float maxExplodeDamage = 25;
	public bool isRemote;
	public bool willExplode;
	public SimDamagablePart simDamage;
	public GameObject[] damagableObjects;

	StateSyncRemoteNET stateSyncRemote;
	SyncDamage syncDamageAI;
	string partName;
	public float myHealthPercentage = 100f;

	void Start ()
	{
		willExplode = false;
		// REMOTE_ messages compare partName with this suffixed name, so senders must use the name
		// after Start.
		gameObject.name = gameObject.name + "_collider";
		myHealthPercentage = 100f;
	}
	void SetStateSyncRemoteRef(StateSyncRemoteNET temp)
	{
		stateSyncRemote = temp;
	}

	void SetSyncDamageRef(SyncDamage temp) {
		syncDamageAI = temp;
		if(PhotonNetwork.offlineMode)
			return;
	}

	void PartialDamage_SetName(string _partName)
	{
		partName = _partName;
	}

	void REMOTE_PartialDamage(Vector2 vDamage)
	{
		if (partName == gameObject.name) {
			SendMessageUpwards("Damage", vDamage);
		}
	}

	void REMOTE_PartialHealth(float _health)
	{
		if (partName == gameObject.name) {
			myHealthPercentage = _health;
		}
	}

	void Damage(Vector2 vDamage)
	{
		if (isRemote) {
			stateSyncRemote.PartialDamage(transform.name, vDamage);
		} else {
			// A y of -1 skips local damage, but the message is still mirrored.
			if (vDamage.y != -1) {
				ApplyDamage(vDamage.x);
			}
			if (syncDamageAI && !PhotonNetwork.isMasterClient) {
				syncDamageAI.PartialDamage(transform.name, vDamage);
			}
		}
	}

	void ApplyDamage(float damage)
	{
		if (willExplode && myHealthPercentage <= maxExplodeDamage && simDamage != null) {
			simDamage.BroadcastMessage("ExecuteExplode");
		}
		foreach (GameObject ob in damagableObjects) {
			ob.BroadcastMessage("UpdateHealth", myHealthPercentage, SendMessageOptions.DontRequireReceiver);
		}
		if (simDamage) {
			// Example: health 800, damage 100 and a total of 1000 give 70; if the previous percent
			// was 80, this part loses 10 points. The checks above still see the value from before
			// this hit.
			float currHealthPercent = (simDamage.health - damage) * 100f / simDamage.health_total;
			myHealthPercentage -= (simDamage.prev_health_percent - currHealthPercent) ;
			simDamage.prev_health_percent = currHealthPercent;
		}
	}

	void RePair()
	{
		myHealthPercentage = 100f;
		foreach (GameObject ob in damagableObjects) {
			ob.BroadcastMessage("UpdateHealth", myHealthPercentage, SendMessageOptions.DontRequireReceiver);
		}
	}
}
