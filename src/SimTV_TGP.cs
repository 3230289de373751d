/*
 * Controls a TV targeting pod. Update shows or hides the pod camera and swaps the screen material,
 * based on the weapon count, the selected weapon and the act flag. Trigger raycasts along the
 * pod's forward axis and sends a marker at the hit point to the weapon rack. act is cleared after
 * a designation and set again by ActivateCamera, which the guided weapon sends when it is
 * destroyed.
 */
using UnityEngine;

public class SimTV_TGP : MonoBehaviour {

	public LayerMask targetLayers;

	public Camera guideCamera;
	public GameObject goWeaponRack;
	Transform t;
	float range = 200000;
	public WeaponsManager weaponManager;
	public int selectWeaponIndex;
	bool act = true;
	public Renderer tvScreen;
	public Material TVoff_material;
	public Material TVon_material;
	public WeaponDrop weaponDropManager;
	float prevTime;

	// Use this for initialization
	void Start () {
		t = transform;
		// Weapons register with this pod 10 s after start and again on every designation.
		Invoke("SlowStart",10);
		if(guideCamera)guideCamera.enabled = false;
	}

	void SlowStart () {
		goWeaponRack.BroadcastMessage("SetTGPController",gameObject,SendMessageOptions.DontRequireReceiver);
	}
	// Update is called once per frame
	void Update () {
		if(guideCamera==null)return;
		// With no weapons left, the camera and screen are switched off every frame while act is
		// set.
		if(weaponDropManager.count==0  && act){//没炸弹的时候，要关闭
			guideCamera.enabled = false;
			tvScreen.material = TVoff_material;
		} else if(weaponManager.currentWeaponIndex == selectWeaponIndex && act&& ! guideCamera.enabled){
			guideCamera.enabled = true;
			tvScreen.material = TVon_material;
		} else {
			if(guideCamera.enabled){
				if(!act || weaponManager.currentWeaponIndex != selectWeaponIndex){
					guideCamera.enabled = false;
					if(weaponManager.currentWeaponIndex != selectWeaponIndex){
						tvScreen.material = TVoff_material;
					} else {
						// When act is false but the weapon is still selected, the camera goes off
						// while the screen keeps the on material.
						tvScreen.material = TVon_material;
					}
				}
			} 
		}
	}

	void Trigger(){
		// Calls less than 0.2 s apart are ignored, and each ignored call still moves prevTime
		// forward.
		if(Time.time-prevTime<0.2f){
			prevTime = Time.time;
			return;
		}
		prevTime = Time.time;

		RaycastHit hit;
		if (Physics.Raycast(t.position,t.forward,out hit,range,targetLayers.value)){
			goWeaponRack.BroadcastMessage("SetTGPController",gameObject,SendMessageOptions.DontRequireReceiver);
			// The marker is a new empty GameObject; the guided weapon that accepts it destroys it
			// in its own OnDestroy.
			Transform tTarget = new GameObject().transform;
			tTarget.position = hit.point;
			goWeaponRack.BroadcastMessage("SetTGPTarget",tTarget,SendMessageOptions.DontRequireReceiver);
			DeActivateCamera();
		}
	}

	void DeActivateCamera(){
		act = false;
	}

	void ActivateCamera (){
		act = true;
	}
}
