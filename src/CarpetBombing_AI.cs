/*
 * Releases bombs on a target by running a stepped state machine every 0.25 s while the object is
 * enabled. Each tick it estimates how far a bomb released now would travel, then arms, waits and
 * triggers the WeaponDrop components, and finally asks upward for the next waypoint. Disabling
 * disarms every drop and resets the target and step.
 */
using UnityEngine;

public class CarpetBombing_AI : MonoBehaviour {

    public Transform tTarget;

    public SimAircraft aircraft;
    public WeaponDrop[] weaponDrops;
    
    public float height;

    public float myV;
    public float myAngle;

    public float distToDrop;
    public float distToTarget;

    public int step = 0;

    Transform t;
    float g = 9.80665f;

    void Start () {
        t = transform;
	}

    void OnEnable ()
    {
        InvokeRepeating("SlowUpdate", 0.25f, 0.25f);
    }

    void OnDisable() {
        foreach (WeaponDrop wd in weaponDrops) {
            wd.WeaponDeAct();
        }
        tTarget = null;
        step = 0;
        CancelInvoke("SlowUpdate");
    }

	void OnDestroy () {
		CancelInvoke ("SlowUpdate");
	}

	void EjectNow () {
		CancelInvoke ("SlowUpdate");
	}

    void SlowUpdate()
    {
        if (tTarget)
        {
            // Using the aircraft's own height gives the horizontal distance only.
            Vector3 tempPos = new Vector3(tTarget.position.x, t.position.y, tTarget.position.z);
            distToTarget = Vector3.Distance(t.position, tempPos);

            height = aircraft.altitudeAGL;
            myV = aircraft.vFuseGndSpeed.magnitude;
            // Converts the angle from vertical into a flight-path angle above the horizon, in
            // radians.
            myAngle = (90 - Vector3.Angle(Vector3.up, aircraft.vFuseGndSpeed)) * Mathf.Deg2Rad;           

            // This is the range of a projectile released at speed v and angle θ from height h; in
            // level flight at 100 m/s and 1000 m it comes to about 1428 m.
            distToDrop = myV * Mathf.Cos(myAngle) * (myV * Mathf.Sin(myAngle) + Mathf.Sqrt(myV * myV * Mathf.Pow(Mathf.Sin(myAngle), 2) + 2 * g * height)) / g;
            
            // Step 0 waits until within twice the drop distance, step 1 arms the active drops, and
            // step 2 waits for the drop distance with ±1000 m random jitter. Step 3 fires each
            // tick until a drop's count runs out, and step 4 disarms once past.
            switch (step)
            {
                case 0:                                      
                    if (distToTarget <= distToDrop*2)
                    {
                        step = 1;
                    }
                break;

                case 1:
                    foreach (WeaponDrop wd in weaponDrops)
                    {
                        if (wd.gameObject.activeInHierarchy)
                        {
                            wd.WeaponAct();
                        }
                    }                    
                    step = 2;
                break;

                case 2:
                    if (distToTarget <= distToDrop + Random.Range(-1000, 1000))
                    {
                        step = 3;
                    }
                break;

                case 3:

                    foreach (WeaponDrop wd in weaponDrops)
                    {
                        if (wd.gameObject.activeInHierarchy)
                        {
                            wd.Trigger();
                            if (wd.count <= 0)
                                step = 4;
                        }
                    }                    
                break;

                case 4:
                    foreach (WeaponDrop wd in weaponDrops)
                    {
                        if (wd.gameObject.activeInHierarchy)
                        {
                            if (distToTarget > distToDrop)
                            {
                                wd.WeaponDeAct();
                                tTarget = null;
                                step = 0;
                            }
                        }
                    }
                    // Sent on every step-4 tick; after the reset above clears tTarget, later ticks
                    // do nothing.
                    SendMessageUpwards("NextWayPoint", SendMessageOptions.DontRequireReceiver);
                break;
            }
        }
    }

}
