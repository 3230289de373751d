using System.Collections;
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
		Transform best = Nearest (simRadar.targetList, transform.position, null);
		if (best) {
			fixTarget = best;
			lastFix = best;
		}
	}

	/// <summary>
	/// The radar contact nearest to from that is not destroyed, not downed and (when valid is given) valid;
	/// the AI's target searches share it.
	/// </summary>
	public static Transform Nearest (IEnumerable contacts, Vector3 from, System.Predicate<Transform> valid) {
		Transform best = null;
		float bestDist = float.MaxValue;
		foreach (object o in contacts) {
			Transform target = o as Transform;
			if (target == null || target.name.ToLower ().Contains ("downed") || (valid != null && !valid (target))) {
				continue;
			}
			float d = Vector3.Distance (from, target.position);
			if (d < bestDist) {
				best = target;
				bestDist = d;
			}
		}
		return best;
	}
}
