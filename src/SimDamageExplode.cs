/*
 * Detects a violent hit by attaching a 1-kg probe body to this rigidbody with a fixed joint, and
 * explodes the aircraft when physics breaks that joint. On explosion it broadcasts Explode down
 * the hierarchy, removes the collider and probe, and notifies parents through Explode_REMOTE. For
 * a non-AI aircraft it also removes the aiming and camera objects and reports the player's death.
 */
using UnityEngine;

public class SimDamageExplode : MonoBehaviour
{
    public bool isAI = false;

    FixedJoint joint;
    Transform tFMeter;
    public bool isExploded = false;

    public bool test = false;
    public bool testRepair = false;
    public bool testEject = false;


    void SetAIAircraft()
    {
        isAI = true;
    }

    void Awake()
    {
        // When a force exceeds breakForce, Unity breaks and removes the joint, which Update then
        // sees as joint being null.
        tFMeter = new GameObject().transform;
        tFMeter.name = "tFMeter";
        tFMeter.parent = transform;
        tFMeter.localPosition = Vector3.zero;
        tFMeter.gameObject.AddComponent<Rigidbody>().mass = 1;
        joint = tFMeter.gameObject.AddComponent<FixedJoint>();
        joint.connectedBody = GetComponent<Rigidbody>();
        Invoke("LateStart", 3);
    }

    void SetSide(int _mySide)
    {
    }

    void LateStart()
    {
    }

    void Update()
    {
        // AI aircraft are checked only on the master client.
        if (isAI)
        {
            if (!PhotonNetwork.isMasterClient)
            {
                return;
            }
        }
        // && binds before ||, so setting test forces ExecuteExplode from the Inspector;
        // ExecuteExplode's own flag blocks a repeat.
        if (joint == null && isExploded == false || test == true)
        {
            test = false;
            Debug.Log("Explode due to hit detected");
            ExecuteExplode();
        }
        else if (joint != null)
        {
            // The break force is reapplied every frame while the probe is attached.
            joint.breakForce = 1500;
        }
    }

    void ExecuteExplode()
    {
        if (isExploded)
        { return; }
        isExploded = true;

        BroadcastMessage("Explode", SendMessageOptions.DontRequireReceiver);

        Destroy(gameObject.GetComponent<Collider>());

        if (tFMeter)
        {
            Destroy(tFMeter.gameObject);
        }

        SendMessageUpwards("Explode_REMOTE");


        if (!isAI)
        {
            Transform aimSpot = transform.Find("AimSpot");
            if (aimSpot)
            {
                Destroy(aimSpot.gameObject);
            }

            Transform gunSightController = transform.Find("GunsightController");
            if (gunSightController)
            {
                Destroy(gunSightController.gameObject);
            }

            GameObject flightEnv = GameObject.FindGameObjectWithTag("FlightEnvironment");

            flightEnv.BroadcastMessage("PlayerDestroyed", SendMessageOptions.DontRequireReceiver);
            GameObject _CamPivot1 = GameObject.FindGameObjectWithTag("CamPivot1");
            if (_CamPivot1)
            {
                Destroy(_CamPivot1);
            }

            GameObject _CamPivot2 = GameObject.FindGameObjectWithTag("CamPivot2");
            if (_CamPivot2)
            {
                Destroy(_CamPivot2);
            }

            GameObject _CamPivot3 = GameObject.FindGameObjectWithTag("CamPivot3");
            if (_CamPivot3)
            {
                Destroy(_CamPivot3);
            }

            BroadcastMessage("ReportDeath", SendMessageOptions.DontRequireReceiver);
        }

        TimedDestroy timedDestroy = gameObject.AddComponent<TimedDestroy>();//Stop memory leak
        timedDestroy.timeOut = 300;
    }
}
