/*
 * Keeps autopilot setpoints in step across clients. Every five seconds, starting five seconds
 * after Start, the master client sends setAirSpeed, setASL and setHeadingVector to the others. On
 * those clients RPC_UpdateAutoPilot overwrites their own autopilot's values.
 */
using UnityEngine;

public class SyncAutoPilot : Photon.MonoBehaviour
{
	
	public AIManagerNET objMan;
	
	public SimPlaneAutoPilot autoPilot;
	
	private float updatePeriode = 5;
	
	
	// Use this for initialization
	void Start () 
	{
		
		InvokeRepeating("SlowUpdate",updatePeriode,updatePeriode);
		
	}
	
	
	void SetAutoPilotSync(GameObject AP){
		
		
		autoPilot = AP.GetComponent<SimPlaneAutoPilot>();
		
	}
	
	void SlowUpdate(){
		
		// Offline and non-master clients only receive updates; they never send.
		if(PhotonNetwork.offlineMode || !PhotonNetwork.isMasterClient){
			
			return;
			
		}
		
		if(autoPilot){
			
			photonView.RPC("RPC_UpdateAutoPilot",PhotonTargets.Others,autoPilot.setAirSpeed,autoPilot.setASL,autoPilot.setHeadingVector);
			
		}
		
		
		
	}
	
	
	
	
	[PunRPC]
	private void RPC_UpdateAutoPilot(float setAirSpeed, float setASL, Vector3 vHead){
		
		
		if(autoPilot){
			
			autoPilot.setAirSpeed = setAirSpeed;
			autoPilot.setASL = setASL;
			autoPilot.setHeadingVector = vHead;
			
		}
		
	}
	
	
	
	
}
