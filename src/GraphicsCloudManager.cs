/*
 * Every two seconds, shows or hides all child objects when the global cloud setting changes, and
 * each frame copies the day-night controller's color into the cloud material.
 */
using UnityEngine;

public class GraphicsCloudManager : MonoBehaviour {
	public GenericDayNightColorController colorController;
	public Material cloudMaterial;

	/// <summary>
	/// -1 makes the first check act unless the global value is also -1.
	/// </summary>
	private int prevRenderCloud = -1;

	void Start() {
		InvokeRepeating("SlowUpdate", 0f, 2f);
	}

	void SlowUpdate() {
		if (prevRenderCloud != GlobalGraphics.isRenderCloud) {
			prevRenderCloud = GlobalGraphics.isRenderCloud;
			if (GlobalGraphics.isRenderCloud == 0) {
				for (int i = 0; i < transform.childCount; i++) {
					transform.GetChild(i).gameObject.SetActive(false);
				}
			} else {
				for (int i = 0; i < transform.childCount; i++) {
					transform.GetChild(i).gameObject.SetActive(true);
				}
			}
		}
	}

	void Update () {
			cloudMaterial.SetColor("_Color", colorController.color);
	}
}
