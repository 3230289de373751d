using UnityEngine;

/// <summary>
/// Gives the camera on this object a culling distance per layer from the graphics settings'
/// visibility distances. Each field names the layer of one distance class; -1 leaves it out, and
/// a layer left out is drawn up to the camera's far plane.
/// </summary>
public class CameraLayerCulling : MonoBehaviour {

	public int backgroundLayer = -1;
	public int farLayer = -1;
	public int middleLayer = -1;
	public int closeLayer = -1;
	public int veryCloseLayer = -1;
	public int superCloseLayer = -1;

	void Start() {
		ApplyDistSettings();
	}

	/// <summary>
	/// Called again by GlobalGraphics whenever the visibility changes.
	/// </summary>
	public void ApplyDistSettings() {
		Camera cam = GetComponent<Camera>();
		if (cam == null) return;

		float[] distances = new float[32];
		SetDistance(distances, backgroundLayer, GlobalGraphics.BackgroundMaxDistance);
		SetDistance(distances, farLayer, GlobalGraphics.FarMaxDistance);
		SetDistance(distances, middleLayer, GlobalGraphics.MiddleMaxDistance);
		SetDistance(distances, closeLayer, GlobalGraphics.CloseMaxDistance);
		SetDistance(distances, veryCloseLayer, GlobalGraphics.VeryCloseMaxDistance);
		SetDistance(distances, superCloseLayer, GlobalGraphics.SuperCloseMaxDistance);
		cam.layerCullDistances = distances;
	}

	void SetDistance(float[] distances, int layer, float distance) {
		if (layer >= 0 && layer < distances.Length)
			distances[layer] = distance;
	}
}
