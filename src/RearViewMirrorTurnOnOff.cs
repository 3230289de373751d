using UnityEngine;

/// <summary>
/// Runs the mirror camera only while the mirror surface is on screen, and swaps to an off material
/// on simplified graphics.
/// </summary>
public class RearViewMirrorTurnOnOff : MonoBehaviour {
	public GameObject rearViewCamera;
	
	public Material mirrorOffRenderMat;
	Material mirrorOnRenderMat;
	Renderer ren;
	
	void Start () {
		ren = GetComponent<Renderer>();
		// The material in use at Start counts as the mirror-on material.
		mirrorOnRenderMat = ren.material;
	}
	
	void OnBecameVisible () {
		rearViewCamera.SetActive(true);

		if (ren == null) return;	//Still searching for a solution why rearview mirror has Renderer=null at times.

		if (GlobalGraphics.simplifyGraphic == 1)
			ren.material = mirrorOffRenderMat;
		else
			ren.material = mirrorOnRenderMat;
	}
	
	void OnBecameInvisible () {
		rearViewCamera.SetActive(false);
	}
}
