/*
 * Sets where the gun barrels converge. On Start, if a gunsight radar is present, it sets the radar
 * range and moves the aim point to the convergence distance. It turns each gun toward that point,
 * rescales the optical sight, and after 30 seconds asks a parent to apply the distance.
 */
using UnityEngine; using System.Collections;

public class SimGunConvergence : MonoBehaviour {

	public Transform tGunAim;
	public Transform tOpticalGunSight;
	
	public SimMachineGun[] simGuns;
	public SimRadar gunsightRadar;

	public static float convDistParalle = 1500;
	public static float convergenceDistance_m = 1000;	
	public static float default_convergenceDistance_m = 1000;
	
	public bool isAI;
	
	void SetAIAircraft(){
		isAI = true;
	}
	
	void Start () {
		if(gunsightRadar){
			_SetGunConvergence(convergenceDistance_m);
			Invoke("LateStart", 30);
		}
	}
	
	void LateStart(){
		SendMessageUpwards("SetGunConvergence", convergenceDistance_m, SendMessageOptions.RequireReceiver);
	}
	
	void _SetGunConvergence( float _distance ){
		Debug.Log(" Set convergenceDistance_m : "+_distance);
		if(gunsightRadar) {
			gunsightRadar.radarRange = _distance;
		}
		// Distances over convDistParalle, e.g. 2000 against 1500, fall back to 1000 without
		// re-aiming the guns.
		if(_distance <= convDistParalle){
			AdjustGunOpticalSightScale(_distance);
			
			tGunAim.transform.localPosition = new Vector3(tGunAim.transform.localPosition.x, tGunAim.transform.localPosition.y, _distance);
			for(int i=0;i<simGuns.Length;i++){
				Vector3 tempEulerAnglesX = simGuns[i].transform.localEulerAngles;
				simGuns[i].transform.LookAt(tGunAim);
				simGuns[i].transform.localEulerAngles = new Vector3(simGuns[i].transform.localEulerAngles.x,simGuns[i].transform.localEulerAngles.y, simGuns[i].transform.localEulerAngles.z);
			}
		}
		else{
			_distance = 1000;
			tGunAim.transform.localPosition = new Vector3(tGunAim.transform.localPosition.x, tGunAim.transform.localPosition.y,_distance);
			AdjustGunOpticalSightScale(_distance);
		}
	}
	
	void AdjustGunOpticalSightScale( float _distance ){
		// Before the aim point moves this is the new distance over the old depth, so 1000 over 500
		// doubles the sight. After the move it is 1.
		float convScale = _distance/tGunAim.localPosition.z;
		if(tOpticalGunSight){
			tOpticalGunSight.localScale = new Vector3((tOpticalGunSight.localScale.x*convScale), (tOpticalGunSight.localScale.y*convScale), (tOpticalGunSight.localScale.z*convScale));
		}
	}
}
