using UnityEngine;

/// <summary>
/// Fire-control radar: LockTarget locks the nearest contact of its SimRadar that is not downed,
/// shows it with the lock marker, and on a new lock hands it to the weapons (SetTarget). While the
/// lock is held each call illuminates it (SetSemiActiveTarget) for the radar warning transmitter,
/// which warns the locked aircraft, and for semi-active missiles; a lost lock clears them.
/// </summary>
public class FireRadarDisplay : MonoBehaviour {

	public SimRadar simRadar;
	public GameObject weaponGroup;
	public Transform tLockMarker;
	public Transform lockedTarget;

	public void LockTarget () {
		Transform target = null;
		if (simRadar && simRadar.closestTarget && !simRadar.closestTarget.name.ToLower ().Contains ("downed")) {
			target = simRadar.closestTarget;
		}
		if (target != lockedTarget) {
			lockedTarget = target;
			if (target) {
				if (weaponGroup) {
					weaponGroup.BroadcastMessage ("SetTarget", target, SendMessageOptions.DontRequireReceiver);
				}
			} else {
				BroadcastMessage ("ClearSemiActiveTarget", SendMessageOptions.DontRequireReceiver);
			}
		}
		if (lockedTarget) {
			BroadcastMessage ("SetSemiActiveTarget", lockedTarget, SendMessageOptions.DontRequireReceiver);
		}
		if (tLockMarker) {
			tLockMarker.gameObject.SetActive (lockedTarget != null);
			if (lockedTarget) {
				tLockMarker.position = lockedTarget.position;
			}
		}
	}
}
