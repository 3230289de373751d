/*
 * Flies one AI aircraft by switching its child behaviour objects (formation following, waypoint
 * following, carpet bombing, target search) according to a mode. Awake finds the simulated
 * aircraft and damage part beside it, and Start schedules slow periodic checks. SlowStart runs
 * after 5 s and either joins a same-team formation or becomes a waypoint-flying leader. The
 * aircraft's trigger advances the route, and each new waypoint's action can enable bombing or, 10
 * s later, target search. Online, the master client sends the waypoint index upward every 5 s, and
 * Sync_AI_Waypoint_REMOTE applies a received one.
 */
using UnityEngine;

public class ActionManager_AI : MonoBehaviour {

    public enum AIMODE
    {
        IDLE,
        WAYPOINT,
        FORMATION,
        ATTACK,
		RTB
    }
    /// <summary>
    /// SlowStart looks for a formation to join only when this starts as IDLE; any other start mode
    /// goes straight to waypoint flying.
    /// </summary>
    public AIMODE currentMode;

    public string teamID;
    public Transform tFormationPosition;

	/// <summary>
	/// Copied from WayPoint_AI.index in SetWayPoint, yet also used to index the waypoints array, so
	/// waypoint indexes and array positions have to agree.
	/// </summary>
	public int wayPointIndex;
	public WayPoint_AI[] waypoints;

    public FormationManager myFormation;

    public FollowFlight2_AI followFlightAI;
    public FollowWaypoint_AI followWPAI;
    public CarpetBombing_AI carpetBombingAI;

    public TargetSearch_AI targetSearchAI;

    [HideInInspector]
    public SimAircraft aircraft;
	[HideInInspector]
	public SimDamagablePart simDamage;

    /// <summary>
    /// Overwritten on every SetAIMode call, so SetPrevAIMode can step back only one mode.
    /// </summary>
    AIMODE prevMode;

	/// <summary>
	/// Latches the crash handling in SlowUpdate so its broadcasts go out only once.
	/// </summary>
	bool downed;

	void Awake () {
		// The aircraft is found on a sibling object named "FlightSimulation"; the formation and
		// follow-flight objects stay off until SlowStart picks a role.
		Transform t = transform.parent.Find ("FlightSimulation");
		aircraft = t.GetComponent<SimAircraft> ();
		simDamage = transform.parent.GetComponent<SimDamagablePart> ();
		
		myFormation.gameObject.SetActive (false);
		followFlightAI.gameObject.SetActive (false);
		
	}

	void SetWaypoints (WayPoint_AI[] wps) {
		waypoints = wps;
	}

	void SetTeamID (string _teamID) {
		teamID = _teamID;
	}

	void SetSkillLevel (float skill) {
		// Skill only reaches the dogfight AI through the target search object, and nothing happens
		// when that object is not assigned.
		if (targetSearchAI) {
			targetSearchAI.dogfightAI.skillFactor = skill;
		}
	}

    void Start()
    {
		// Replaces the aircraft found in Awake with one under the damage part; CheckIfDown is
		// scheduled only if one exists and first runs after 60 s.
		aircraft = simDamage.gameObject.GetComponentInChildren<SimAircraft> ();
		if (aircraft) {
			InvokeRepeating("CheckIfDown", 60, 60);
		}
        InvokeRepeating("SlowUpdate", 1, 1);
		InvokeRepeating("SlowSlowUpdate", 5, 5);
        Invoke("SlowStart", 5);
    }

	void CheckIfDown () {
		// A wreck below 10 m AGL whose damage object's name contains "downed" is removed 300 s
		// later.
		if (aircraft.altitudeAGL < 10 && simDamage.name.ToLower().Contains("downed")) {
			simDamage.gameObject.AddComponent<TimedDestroy>().timeOut = 300;
		}
	}

	void SlowUpdate () {
		// Checked once per second: zero health near the ground (below 100 m AGL) triggers crash,
		// leader handover and ejection.
		if (simDamage.health_percent <= 0 && !downed && aircraft.altitudeAGL < 100) {
			downed = true;
			simDamage.gameObject.BroadcastMessage("CrashReport");
			simDamage.gameObject.BroadcastMessage("TransferLeader", SendMessageOptions.DontRequireReceiver);
			simDamage.gameObject.BroadcastMessage("EjectNow");
		}
	}

	void SlowSlowUpdate () {
		if (!PhotonNetwork.offlineMode) {
			if (PhotonNetwork.isMasterClient) {
				SendMessageUpwards ("Sync_AI_Waypoint", wayPointIndex, SendMessageOptions.DontRequireReceiver);
			}
		}	
	}

	void Sync_AI_Waypoint_REMOTE (int _waypointIndex) {
		// The received index goes straight into the array, so an index outside it throws.
		SetWayPoint (waypoints [_waypointIndex]);
	}

	void EjectNow () {
		// Ejection removes this AI object 5 s later.
		Invoke("LateDestroy", 5);
	}

	void LateDestroy () {
		Destroy (gameObject);
	}

    void SlowStart()
    {
        myFormation.teamID = teamID;

        Debug.Log(transform.parent.name);
        Debug.Log(teamID);
        Debug.Log(currentMode);

        // Unity's FindObjectsOfType returns only active objects, so this aircraft's own formation
        // manager, still inactive since Awake, is skipped; the first same-team formation hands out
        // a slot to follow.
        if (currentMode == AIMODE.IDLE)
        {
            FormationManager[] formations = FindObjectsOfType<FormationManager>();
            foreach (FormationManager fm in formations)
            {
                if (fm.teamID == teamID)
                {
                    tFormationPosition = fm.requestPosition(gameObject);
                    followFlightAI.tTarget = tFormationPosition;
                    SetAIMode(AIMODE.FORMATION);
                    return;
                }
            }
        }
        // With no formation to join, this aircraft flies the route itself and activates its own
        // formation so others can join it.
        SetAIMode(AIMODE.WAYPOINT);
        myFormation.gameObject.SetActive(true);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 17)
        {
            WayPoint_AI wp = other.GetComponent<WayPoint_AI>();
            Debug.Log("************************************************************************************");
            Debug.Log(wp.teamID);
            Debug.Log(teamID);
            Debug.Log("************************************************************************************");
            Debug.Log(wp.index);
            Debug.Log(wayPointIndex);

            // Only the waypoint on layer 17 that matches both this team and the current index
            // counts, so crossing another waypoint has no effect.
            if (wp.teamID != teamID || wp.index != wayPointIndex)
                return;

            NextWayPoint();

            // An END waypoint removes the whole aircraft after the index has advanced.
            if (wp.waypointAction == WayPoint_AI.WP_ACTION.END && simDamage)
            {
                Destroy(simDamage.gameObject);
            }
        }
    }

    public void NextWayPoint()
    {
        Debug.Log("************************************************** Next Waypoint");
		// The route follows each waypoint's NextWP link, not array order.
		SetWayPoint (waypoints[wayPointIndex].NextWP);
    }

    public void SetWayPoint(WayPoint_AI wp)
    {
        if(carpetBombingAI)
        carpetBombingAI.gameObject.SetActive(false);
        
        wayPointIndex = wp.index;
        followWPAI.wayPoint = wp;

        switch (followWPAI.wayPoint.waypointAction)
        {
            case WayPoint_AI.WP_ACTION.NONE:                  
            break;

            case WayPoint_AI.WP_ACTION.BOMB:
                if (carpetBombingAI)
                {
                    carpetBombingAI.gameObject.SetActive(true);
                    carpetBombingAI.tTarget = followWPAI.wayPoint.transform;
                }
            break;

            case WayPoint_AI.WP_ACTION.PATROL:
                if (targetSearchAI)
                {
                    Invoke("LateActiveSearch", 10);
                }
            break;
        }
    }

    void LateActiveSearch()
    {
        targetSearchAI.gameObject.SetActive(true);
    }

    public void SetAIMode(AIMODE mode)
    {
        prevMode = currentMode;
        currentMode = mode;
		// Skipped when the route is empty, so a route-less aircraft can still change mode.
		if (waypoints.Length > 0) {
			SetWayPoint (waypoints [wayPointIndex]);
		}
       
       // disable all behavior
        if (followFlightAI)
            followFlightAI.gameObject.SetActive(false);
        if (followWPAI)
            followWPAI.gameObject.SetActive(false);
        if (carpetBombingAI)
            carpetBombingAI.gameObject.SetActive(false);

        switch (mode) {
            case AIMODE.IDLE:
            return;

            case AIMODE.FORMATION:
                if (followFlightAI)
                    followFlightAI.gameObject.SetActive(true);
            break;

            case AIMODE.WAYPOINT:
                if (followWPAI)
                    followWPAI.gameObject.SetActive(true);
            break;

            case AIMODE.ATTACK:
            return;


			case AIMODE.RTB:
				// Return to base heads for the last array element.
				if (followWPAI) {
					followWPAI.gameObject.SetActive (true);
					SetWayPoint(waypoints[waypoints.Length-1]);
				}
			break;
        }
		if (waypoints.Length > 0) {
			SetWayPoint (waypoints [wayPointIndex]);
		}
    }

    public void SetPrevAIMode()
    {
        SetAIMode(prevMode);
    }

    public void MakeFormationLeader()
    {
        // Dropping the formation slot and flying waypoints lets this aircraft take over as leader.
        tFormationPosition = null;
        SetAIMode(AIMODE.WAYPOINT);
    }
}
