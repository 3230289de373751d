/*
 * Each frame, casts a ray from tRaycast and places tPointer on the first hit in hitLayers within
 * rayDistance, hiding it when nothing is hit.
 */
using UnityEngine;

public class OVRCursorPositioning : MonoBehaviour {

	public Transform tRaycast;
	public Transform tPointer;
	public LayerMask hitLayers;
	public float rayDistance = 1f;
	public float cursorScale = 1f;
	RaycastHit hit;

	void Update () {
		if (Physics.Raycast (tRaycast.position, tRaycast.forward, out hit, rayDistance, hitLayers.value)) {
			tPointer.position = hit.point;
			// Pointing forward along the negated normal faces the cursor into the hit surface.
			tPointer.forward = -hit.normal;
			tPointer.gameObject.SetActive(true);
			float hitDistance = Vector3.Distance (tPointer.position, tRaycast.position);
			// Scale grows with distance so the cursor's apparent size stays constant, e.g.
			// cursorScale 1 and a hit 2 units away gives scale 2.
			float cS = cursorScale * hitDistance;
			tPointer.localScale = new Vector3 (cS, cS, cS);
		}
		else{
			tPointer.gameObject.SetActive(false);
		}
	}
}
