using UnityEngine;

/// <summary>
/// Camera zoom limits for a unit, read by the spectator camera when it starts following it.
/// </summary>
public class ZoomInfo : MonoBehaviour {

	public float defaultZoom = 5f;
	public float maxZoomIn = 2.5f;
	public float maxZoomOut = 60f;

}
