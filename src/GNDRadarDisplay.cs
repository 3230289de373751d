using UnityEngine;

/// <summary>
/// Ground-mapping radar: each scan of its SimRadar fixes the nearest ground contact that is not
/// destroyed. fixTarget holds the fix until the bomb sight takes it (and clears it).
/// </summary>
public class GNDRadarDisplay : MonoBehaviour {

	public SimRadar simRadar;
	public Transform fixTarget;
	public Transform lastFix;

	void Start () {
		if (simRadar == null) {
			simRadar = GetComponent<SimRadar> ();
		}
	}

	void RadarUpdate () {
		if (simRadar == null) {
			return;
		}
		Transform best = null;
		float bestDist = float.MaxValue;
		foreach (object o in simRadar.targetList) {
			Transform target = o as Transform;
			if (target == null || target.name.ToLower ().Contains ("downed")) {
				continue;
			}
			float d = Vector3.Distance (transform.position, target.position);
			if (d < bestDist) {
				best = target;
				bestDist = d;
			}
		}
		if (best) {
			fixTarget = best;
			lastFix = best;
		}
	}
}
