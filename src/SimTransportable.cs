/*
 * Seats people in an aircraft and later releases them. Personnel touching the trigger are parented
 * to seats, and `passengers` and `availableSeat` track occupancy. Stopping inside a deploy-zone
 * trigger releases everyone to the deploy spots, one per second. Each change broadcasts
 * UpdateMass, which recomputes rigidbody mass from the empty weight. With isRemote set, zone
 * release, ownership, on-screen text and mass updates are skipped, while the Request* methods
 * still collect or release by message.
 */
using UnityEngine;
using System.Collections;

public class  SimTransportable : MonoBehaviour {

	 public Rigidbody aircraft_rig;
	 /// <summary>
	 /// Taken from the rigidbody's mass at Start, so the mass at that moment must be the empty
	 /// weight; UpdateMass adds passenger weight on top of it.
	 /// </summary>
	 public float VehicleEmptyWeight;

	 public float unitWeight = 100f;

	 public GameObject flightEnvironment;

	 public int availableSeat;
	 public int passengerCount;
	 public Transform[] seats;
	 public Transform[] deploySpots;
	 public bool isRemote;
	 public bool isDisableCollector;

	 private string deployZoneTagName = "ReLoad";
	 public ArrayList passengers = new ArrayList();
	
	public int personelLayerID = 21; //Person
	/// <summary>
	/// A single string tested with Contains, so any tag that is a substring matches; for example,
	/// "Pilot" would match "DownedPilot".
	/// </summary>
	public string personelTagNameList = "DownedPilot" ;

	void Start () {
		VehicleEmptyWeight = aircraft_rig.mass;
		flightEnvironment = GameObject.FindGameObjectWithTag("FlightEnvironment");
		// availableSeat counts down from seats.Length and doubles as the index of the next free
		// seat plus one.
		availableSeat = seats.Length;
		passengerCount = passengers.Count;
	}
	
	#region Deploy Zone

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == this.deployZoneTagName )
		{
			// While inside a deploy zone, collecting is turned off so released passengers are not
			// picked up again; OnTriggerExit turns it back on.
			isDisableCollector = true;
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(isRemote)
			return;

		if(other.gameObject.tag == this.deployZoneTagName )
		{
			// Release needs a speed under 1 unit per second. passengerCount is zeroed at once so
			// later stay events skip release while the three-second ReleasePassengers coroutine
			// waits.
			if(aircraft_rig.velocity.magnitude < 1f)
			{
				if(passengerCount>0)
				{
					passengerCount = 0;
					SendMessageUpwards ("PlayerReleasePassengers");
					BroadcastMessage("ReleasePassengers");
				}
				// Stopped inside the zone, the method returns even with no passengers, so nothing
				// is collected there.
				return;
			}
		}

		if(other.gameObject.layer==personelLayerID && !isDisableCollector)
		{
			// AI soldiers heading for this transport answer with PleaseTakeMe.
			other.SendMessage("GetInPermitted", gameObject, SendMessageOptions.DontRequireReceiver);
			if(personelTagNameList.Contains(other.gameObject.tag))
			{
				SendMessageUpwards ("PlayerCollectPassenger", other.gameObject.name);
				CollectPassenger(other);
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == this.deployZoneTagName )
		{
			isDisableCollector = false;
		}
	}

	#endregion
	
	void InitialStateSync()
	{
		for(int i=0;i<passengers.Count;i++)
		{
			GameObject go = (GameObject) passengers[i];
			SendMessageUpwards ("PlayerCollectPassenger", go.name);
		}
	}
	
	void RequestReleasePassengers( PhotonPlayer requester)
	{
		
		for(int i=0;i<passengers.Count;i++)
		{
		}
		BroadcastMessage("ReleasePassengers");
	}
	
	void RequestCollectPassenger(  string passengerName)
	{
		GameObject test = GameObject.Find(passengerName); 
		if(test!=null &&  test.GetComponent<Collider>()!=null)
		{
			CollectPassenger(test.GetComponent<Collider>());
		}
	}
	
	void PleaseTakeMe(GameObject soldier)
	{
		CollectPassenger(soldier.GetComponent<Collider>());
	}

	void CollectPassenger (Collider other){
		// With no free seat nothing is collected, but a non-remote transport still recomputes its
		// mass.
		if (availableSeat > 0) {
			// Seats fill from the last index down; for example, with 4 seats the first passenger
			// takes seats[3] and availableSeat becomes 3.
			Transform seatTrans = seats [availableSeat - 1];
			availableSeat--;
			other.gameObject.BroadcastMessage ("OnBoardNow");
			passengers.Add (other.gameObject);
			// Parenting first and then zeroing the local position and rotation snaps the passenger
			// onto the seat.
			other.gameObject.transform.parent = seatTrans;
			other.gameObject.transform.localPosition = Vector3.zero;
			other.gameObject.transform.localEulerAngles = Vector3.zero;
			if (!isRemote) {
				other.BroadcastMessage ("SetOwnerPlayer", PhotonNetwork.player, SendMessageOptions.DontRequireReceiver);
				flightEnvironment.BroadcastMessage ("showText", "Passenger is onboard.");
			}
		}
		if(!isRemote)
			BroadcastMessage("UpdateMass");
	}

	/// <summary>
	/// Waits three seconds, then unparents each passenger and sends "enable" with a deploy spot,
	/// one passenger per second. Spots cycle: with 3 spots and 5 passengers they get spots 0, 1, 2,
	/// 0 and 1.
	/// </summary>
	IEnumerator ReleasePassengers (){
		yield return new WaitForSeconds(3f);
		
		int j = 0;
		for(int i=0;i<passengers.Count;i++){
			GameObject go = (GameObject) passengers[i];
			if(go.transform.parent!=null)
			{
				go.transform.parent = null;
			}

			go.BroadcastMessage("enable", deploySpots[j],  SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(1f);

			j++;
			if(j >= deploySpots.Length)
			{
				j = 0;
			}
		}

		passengers.Clear();
		if(!isRemote)
		{
			flightEnvironment.BroadcastMessage("showText", "Passengers released.");
			BroadcastMessage("UpdateMass");
		}
		// Seats become free only after every passenger has been sent out and the list has been
		// cleared.
		availableSeat = seats.Length;
	}

	IEnumerator UpdateMass(){
		passengerCount = passengers.Count;
		// Mass briefly carries five extra units for 0.25 seconds and then settles. For example, an
		// empty weight of 1000, a unit of 100 and 2 passengers gives 1700 and then 1200.
		aircraft_rig.mass = VehicleEmptyWeight + unitWeight*(passengerCount+5);
		yield return new WaitForSeconds(0.25f);
		
		aircraft_rig.mass = VehicleEmptyWeight + unitWeight*(passengerCount);
	}
}
