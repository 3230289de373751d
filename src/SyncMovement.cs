/*
 * Makes an actor's rigidbody on non-master clients follow the master's copy. The master serializes
 * the rigidbody position relative to this object's transform, plus its rotation and velocity.
 * Receivers add their own transform position back and keep only the newest state, in slot 0.
 * FixedUpdate waits until objManager.actor supplies a rigidbody, then aircraft_dynamic
 * extrapolates and eases the body toward that state.
 */
using UnityEngine;


public class SyncMovement : Photon.MonoBehaviour {

	public AIManagerNET objManager;

	public Rigidbody rigActor;
	private Transform t;
	private Vector3 targetPos;
	private Quaternion targetRot;

	private int c = 0;



	internal struct State
	{
		
		internal double timestamp;
		
		internal Vector3 pos;
		internal Vector3 velocity;
		internal Quaternion rot;
		internal Vector3 angularVelocity;
		
	}
	
	// We store twenty states with "playback" information
	State[] m_BufferedState = new State[20];


	// Use this for initialization
	void Start () 
	{

		t = transform;
		targetPos = t.position;


	}

	private void _EjectNow(){

		
		Destroy(gameObject.GetComponent<SyncMovement>());

	}

	private void Explode_REMOTE(){
		
		
		Destroy(gameObject.GetComponent<SyncMovement>());
		
	}



	void OnPhotonSerializeView( PhotonStream stream, PhotonMessageInfo info )
	{
	
		if (stream.isWriting && PhotonNetwork.isMasterClient ) {
		
		
			if(rigActor){

				stream.SendNext( (rigActor.position) - t.position);
				stream.SendNext( rigActor.rotation);
				stream.SendNext( rigActor.velocity);
			}

		
		} else if(  !PhotonNetwork.isMasterClient ) {
			
			Vector3 pos = Vector3.zero;
			Vector3 velocity = Vector3.zero;
			Quaternion rot = Quaternion.identity;
			Vector3 angularVelocity = Vector3.zero;
			
			pos = (Vector3) stream.ReceiveNext();
			// The offset is rebuilt against the receiver's own transform, so positions line up
			// only if both transforms sit in the same place.
			pos = pos + transform.position;
			
			rot = (Quaternion) stream.ReceiveNext();
			
			velocity = (Vector3) stream.ReceiveNext();

			
			// Record current state in slot 0
			State state;
			state.timestamp = info.timestamp;
			
			state.pos = pos;
			state.velocity = velocity;
			state.rot = rot;
			state.angularVelocity = angularVelocity;
			
			
			m_BufferedState[0] = state;


			


		}


	}
	

	

private void aircraft_dynamic(){

		if(PhotonNetwork.isMasterClient){
			
			return;
			
		}
	
	if(rigActor!=null){



		
		State latest = m_BufferedState[0];
		float timeDifference = (float)( PhotonNetwork.time- latest.timestamp);
		// The position is extrapolated along the last velocity: pos (0,0,100) with velocity
		// (0,0,50) received 0.2 s ago gives dest (0,0,110).
		dest = (latest.pos +latest.velocity * timeDifference);

		float distance = Vector3.Distance(rigActor.position,dest);
		

		// Before any state arrives, pos and velocity are both zero, so dest is zero and the body
		// stays hidden.
		if(dest == Vector3.zero){

			rigActor.gameObject.SetActive(false);

			return;

		}else{
			
			rigActor.gameObject.SetActive(true);
			
		}


		

		float t;
		
		
		float speed =  Mathf.Max(latest.velocity.magnitude ,0.01f);
		
		// The blend factor grows with distance: 50 units away at speed 100 with a 0.02 s step
		// gives t = 0.01.
		t = distance *Time.deltaTime / speed ;

		

		// Beyond 200 units the body holds still until 100 consecutive far steps have passed, then
		// snaps to dest; any near step resets the count.
		if(distance < 200){

			rigActor.position =  Vector3.Lerp(rigActor.position,dest, t );
			c = 0;

		}else{
			
			c++;
			
			if(c>=100){
				
				rigActor.position = dest;
				c =0;
				
				
			}
			
		}

		
		
		// Rotation eases toward the received value at Time.deltaTime*5 per step, while velocity is
		// copied outright.
		rigActor.rotation =  Quaternion.Lerp(rigActor.rotation, latest.rot, Time.deltaTime*5  );


		
		rigActor.velocity =  latest.velocity;
		
		
		

		
	}

	
}

Vector3 dest;

void FixedUpdate () 
{


	if(rigActor == null){


		if(objManager.actor != null){


			rigActor = objManager.actor.GetComponent<Rigidbody>();


		}


		return;

	}

	

	aircraft_dynamic();
	
	
}


}
