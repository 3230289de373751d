using UnityEngine;

/// <summary>
/// Fire-control radar: LockTarget locks the nearest contact of its SimRadar that is not downed,
/// shows it with the lock marker, and on a new lock hands it to the weapons (SetTarget) and to the
/// radar warning transmitter (SetSemiActiveTarget), which warns the locked aircraft.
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
				BroadcastMessage ("SetSemiActiveTarget", target, SendMessageOptions.DontRequireReceiver);
				if (weaponGroup) {
					weaponGroup.BroadcastMessage ("SetTarget", target, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		if (tLockMarker) {
			tLockMarker.gameObject.SetActive (lockedTarget != null);
			if (lockedTarget) {
				tLockMarker.position = lockedTarget.position;
			}
		}
	}
}
