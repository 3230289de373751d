/*
 * Flies the aircraft around a closed loop of waypoint transforms by setting the autopilot's bank
 * angle, altitude and airspeed each frame. SlowStart runs 10 s after Start to set up the
 * references and the first waypoint, and Update acts only while currentWP is set.
 */
using UnityEngine;
using FSACrossPlatform;

public class ActionWayPoint : MonoBehaviour {
	public SimAircraftControl control;
	public SimPlaneAutoPilot autopilot;
	public SimAircraft aircraft;
	
	public Transform[] waypoints;

	public Transform prevWP;
	public Transform currentWP;
	public int wpIndex;
	public float currentWP_Dist;
	public float waypointRadius;
	public float targetSpeed;
	public float inAil;
	public float cruiseSpeed;

	public float WP_speed_alt_ratio = 0.035f;
	public float rollFactor = 0.02f;
	public float verticalSpeedLimit = 150;

	Transform tLooker;
	Transform tSeaLevel;
	Transform t;
	Vector3 prevPos;

	Transform temp_CurrentWaypoint;

    void Start() {
        Invoke("SlowStart", 10);
    }

	void SlowStart() {
		t = transform;

		tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;

        currentWP = waypoints[wpIndex];
        prevWP = currentWP;

		temp_CurrentWaypoint = currentWP;
	}

    public void SetActionWaypoint(Transform[] _waypoints)
    {
        waypoints = _waypoints;
    }

	void OnEnable () {
		autopilot.enable_AutoThrottle = true;
		autopilot.enableElevatorControl = true;
		autopilot.enableAileronControl = true;
		autopilot.headingLCK = false;
	}

	void OnDisable () {
        autopilot.headingLCK = false;
        // Holds the current altitude when waypoint flying stops.
        autopilot.setASL = aircraft.altitude;

        autopilot.enableElevatorControl = true;
		autopilot.enableAileronControl = true;

	}

	void Update () {
		if (currentWP) {
			currentWP_Dist = Vector3.Distance (t.position, currentWP.position);							//get the distance from the current waypoint
			// The capture radius grows with speed: at 200 m/s a waypoint counts as reached within
			// 2000 m.
			waypointRadius = autopilot.aircraftAirSpeed * 10; 											//set the radius around the waypoint proportionate to the speed
			if (currentWP_Dist < waypointRadius) {
				NextWP ();
			}
			
			// For example, a set altitude of 3000 gives 105, a stall speed of 60 gives 120; the
			// larger is used, and a sine wobble of up to 50 is added.
			targetSpeed = Mathf.Max (WP_speed_alt_ratio * autopilot.setASL, aircraft.stallSpeed * 2) + Mathf.Sin(Time.time) * Random.Range(1f, 50f);
			if (cruiseSpeed > 0) {
				autopilot.setAirSpeed = Mathf.Min(targetSpeed, cruiseSpeed);
			} else {
				autopilot.setAirSpeed = targetSpeed;
			}
			
			if (temp_CurrentWaypoint != null) {
				// Lateral offset over distance is roughly the sine of the bearing: 0.1 times 0.02
				// times 10000 gives a bank of -20.
				Vector3 sensor = t.InverseTransformPoint(temp_CurrentWaypoint.position) / currentWP_Dist;							// get a sensor value to indicate the turning angle to the aircraft
				inAil = sensor.x * rollFactor * 10000;
				autopilot.setBankAngle = -inAil;																							//turning angle
				autopilot.verticalSpeedLimit = verticalSpeedLimit;

	            // Target altitude is measured above the SeaLevel-tagged object.
	            autopilot.setASL = temp_CurrentWaypoint.position.y - tSeaLevel.position.y;
			}
		}
	}

    public void NextWP()
    {
        wpIndex++;
        // Past the last waypoint the index wraps to 0, so the route loops.
        if (wpIndex >= waypoints.Length)
        {
            wpIndex = 0;
        }

        prevWP = currentWP;
        currentWP = waypoints[wpIndex];

        // The integer overload gives a 0 to 4 s delay before steering switches to the new
        // waypoint.
        Invoke("Late_NextWP", Random.Range(0, 5));

    }

	void Late_NextWP () {
		temp_CurrentWaypoint = currentWP;
	}
}
