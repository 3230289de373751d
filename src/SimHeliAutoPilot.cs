/*
 * Holds a helicopter's altitude, pitch and heading when activate is set, using proportional terms
 * that overwrite SimAircraftControl's throttle, elevator, rudder and aileron every frame.
 * StartAutoPilot captures the current state as targets, and StopAutoPilot releases control. A tap
 * from the uiControlAuto button reaches TouchTap, which broadcasts Start or Stop to the whole
 * parent hierarchy. While inactive, Update keeps handing input back to the pilot.
 */
using UnityEngine;

public class SimHeliAutoPilot : MonoBehaviour {
    public bool activate;

    public SimAircraft simAircraft;
    public SimAircraftControl simAircraftControl;

    public float gainThrottle = 1.0f;
    public float gainPitch = 0.01f;
    public float gainRoll = 0.01f;
    public float gainYaw = 0.01f;

    public float limitCyclicControl = 1.0f;
    public float limitThrottleMin = 0f;
    public float limitThrottleMax = 1.0f;
    public float limitYaw = 0.25f;
    public float limitPitchAngle = 30.0f;

    public float aircraftASL;
    public float aircraftAirSpeed;
    public float aircraftHeading;

    public float APhoverAirspeed = 20.0f;

    public float setAGL;
    public float setPitchAngle;
    public float setHeading;
    public Vector3 posTarget = Vector3.zero;

    public float outPitch;
    public float outRoll;
    public float outThrottle;
    public float outYaw;

    TouchReceiver btnAuto;
    GameObject flightENV;


    Transform t;
    Transform tHeadingRef;
    
    // Use this for initialization
	void Start () {
        // This child at the aircraft's origin is aimed at the desired heading each frame, then
        // compared with the nose direction to get the yaw error.
        tHeadingRef = (new GameObject("tHeadingRef")).transform;
        tHeadingRef.parent = transform;
        tHeadingRef.localPosition = Vector3.zero;

        t = transform;

        // Only the player's aircraft binds the on-screen autopilot button, and the component needs
        // a parent.
        if (t.parent.tag == "Player")
        {
            btnAuto = (GameObject.FindGameObjectWithTag("uiControlAuto")).GetComponent<TouchReceiver>();
            btnAuto.touchEventTarget = gameObject;
        }

        flightENV = GameObject.FindGameObjectWithTag("FlightEnvironment");
	}

    void Update()
    {
        aircraftASL = simAircraft.altitude;
        aircraftAirSpeed = simAircraft.fwdAirspeed;
        aircraftHeading = t.eulerAngles.y;


        // Pilot input is re-enabled on every inactive frame, not just once at StopAutoPilot.
        if (!activate)
        {
            simAircraftControl.enablePilotInput = true;
            return;
        }

        simAircraftControl.enablePilotInput = false;

        //Throttle Control
        outThrottle = Mathf.Min(Mathf.Max((setAGL - aircraftASL - simAircraft.verticalSpeed) * gainThrottle, limitThrottleMin), limitThrottleMax);
        simAircraftControl.inputThrottle = outThrottle;

        //Pitch (Elevatur) control
        outPitch = (simAircraft.pitchAngle - setPitchAngle) * 0.03f;
        simAircraftControl.inputEle = outPitch;

        //Yaw and Heading Control
        if (posTarget.magnitude != 0)
        {
            tHeadingRef.LookAt(posTarget);
        }
        else
        {
            tHeadingRef.eulerAngles = new Vector3(0, setHeading, 0);
        }

        // The heading error from Utils.ContAngle is damped by subtracting the body yaw rate, then
        // scaled and clamped to plus or minus limitYaw. The rudder takes the negated value.
        outYaw = Mathf.Min(Mathf.Max((Utils.ContAngle(tHeadingRef.forward, t.forward, t.up) - simAircraft.vFuseAngular.y) * gainYaw, -limitYaw), limitYaw);
        simAircraftControl.inputRud = -outYaw;
        //Bank (Aileron) control
        outRoll = Mathf.Min(Mathf.Max((simAircraft.bankAngle - simAircraft.vFuseGndSpeedLocal.x) * gainRoll, -limitCyclicControl), limitCyclicControl);
        simAircraftControl.inputAil = outRoll;
    }

    void StartAutoPilot()
    {
        setHeading = simAircraft.transform.eulerAngles.y;
        setAGL = simAircraft.altitude;
        // The captured pitch is kept between -limitPitchAngle and 0. For example, 12 becomes 0 and
        // -40 becomes -30. At or below APhoverAirspeed, it is forced to 0 to hold level for a
        // hover.
        setPitchAngle = Mathf.Max(Mathf.Min(simAircraft.pitchAngle, 0), -limitPitchAngle);
        if (simAircraft.fwdAirspeed <= APhoverAirspeed)
        {
            setPitchAngle = 0f;
        }
        activate = true;
        // The autopilot holds the collective too, whichever Update runs last.
        simAircraftControl.enableThrottleInput = false;
    }

    void StopAutoPilot()
    {
        activate = false;
        simAircraftControl.enableThrottleInput = true;
    }

    void TouchTap(string source)
    {
        if (source == "tapAuto")
        {
            if (activate)
            {
                // Broadcasting through the parent lets every component on the aircraft, including
                // this one, receive the start or stop message.
                t.parent.BroadcastMessage("StopAutoPilot");
                flightENV.BroadcastMessage("showText", "Auto Pilot OFF");
            }
            else
            {
                t.parent.BroadcastMessage("StartAutoPilot");
                flightENV.BroadcastMessage("showText", "Auto Pilot ON");
            }
        }
    }
}
