/*
 * Keeps a map label or icon at a steady on-screen size by scaling it every frame with the
 * orthographic size that MapUIController publishes.
 */
using UnityEngine;

public class MapTextItemController : MonoBehaviour {
	public Renderer icon_Renderer;

	public float textSize = 0.04f;
	private Vector3 orgScale;

	void Awake () {
		orgScale = transform.localScale;
	}
	
	void Update () {
		// y ignores orgScale.y: with an orthographic size of 5000 and textSize 0.04, y is always
		// 200.
		transform.localScale = new Vector3 (orgScale.x * MapUIController.mapCameraOrthoSize * textSize, MapUIController.mapCameraOrthoSize * textSize, orgScale.z * MapUIController.mapCameraOrthoSize * textSize);
	}
}
