/*
 * Drives a foot soldier that, while waiting for transport, looks every five seconds for a nearby
 * transport with a free seat and runs toward it. Boarding sets Transporting mode and leaves it
 * sitting and idle. The enable coroutine later drops it at a deploy point, runs it briefly and
 * then stops it. Both updates do nothing while isEnable is false.
 */
using UnityEngine;
using System.Collections;

public class AI_Soldier : MonoBehaviour {
	public enum AIMode{
		WaitingForTransport,
		Deployed,
		Transporting
	}

	public FastAnimation fAnimation;

	//transport
	public LayerMask transportLayer;
	public AIMode actionMode = AI_Soldier.AIMode.WaitingForTransport;

	
	//movement
	public SimpleCharacterMotor controller;
	public Transform target;

	private Transform t;
	private float runningSpeed = 3;
	private float transportRadius = 100;

	public Transform tCharMesh;
	public bool isEnable = true;
    

	// Use this for initialization
	void Start () {
		t = transform;
		// A random first delay of 0 to 5 seconds spreads the searches of many soldiers over
		// different frames.
		InvokeRepeating("SlowUpdate", Random.Range(0f, 5f), 5f);
	}


	void FixedUpdate () {
		if (!isEnable) {
            if (tCharMesh) {
                tCharMesh.localEulerAngles = Vector3.zero;
            }
			return;
		}


		if (actionMode == AIMode.WaitingForTransport) {
			if (target) {
				// The target's height is replaced by the soldier's own, so LookAt only turns the
				// soldier around the vertical axis.
				Vector3 pos = new Vector3(target.position.x, t.position.y, target.position.z);
				t.LookAt(pos);
                if (tCharMesh) {
                    tCharMesh.LookAt(pos);
                }

				controller.moveDirection.z = runningSpeed;
                if (fAnimation) {
				    fAnimation.aniMode = FastAnimation.AniMode.Run;
                }
			} else {
				controller.moveDirection.z = 0;
                if (fAnimation) {
				    fAnimation.aniMode = FastAnimation.AniMode.Stand;
                }
            }
		}
	}


	void SlowUpdate () {
		if (!isEnable) {
			return;
		}


		// Searching for potential truck to transport me
		if (actionMode == AIMode.WaitingForTransport) {
			Collider[] cols = Physics.OverlapSphere(t.position, transportRadius, transportLayer);

			if (cols.Length > 0) {

				foreach (Collider col in cols) {
					GameObject go = col.gameObject;
					SimTransportable s = go.GetComponent<SimTransportable>();
					// With several free vehicles in range, the last one in the array wins. If
					// vehicles are in range but none has a seat, the previous target is kept.
					if (s.availableSeat > 0) {
						target = col.transform;
					}					
				}
			} else {
				target = null;
			}
		}
	}



	private void GetInPermitted(GameObject source) {
		// Only the vehicle this soldier is heading for, matched by name, receives the boarding
		// request.
		if (target != null && source.name == target.name) {
			source.BroadcastMessage("PleaseTakeMe", gameObject);
		}
	}


	private void OnBoardNow() {
		SetMode("Transporting");
		disable();
	}


	private void disable() {

        if (fAnimation) {
            fAnimation.aniMode = FastAnimation.AniMode.Sit;
        }
		isEnable = false;
	}


	private IEnumerator enable(Transform tDeploy) {
        if (fAnimation) {
            fAnimation.aniMode = FastAnimation.AniMode.Run;
        }


		yield return new WaitForSeconds(Random.Range(0f, 5f));

		actionMode = AIMode.Deployed;
		target = null;
		transform.position = tDeploy.position;
		transform.rotation = tDeploy.rotation;
		// A random yaw of -45 to 45 degrees is added so that deployed soldiers fan out.
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y + Random.Range(-45f, 45f), transform.eulerAngles.z);
        
		BroadcastMessage("EnableSimpleController");
		isEnable = true;
		controller.moveDirection.z = runningSpeed;

		// The mode stays Deployed, so FixedUpdate no longer steers the soldier after it stops
		// here.
		yield return new WaitForSeconds(Random.Range(5f, 7f));

		controller.moveDirection.z = 0;
		if (fAnimation) {
            fAnimation.aniMode = FastAnimation.AniMode.Stand;
        }
	}


    private void SetMode(string s) {
        switch (s) {
            case "Transporting":
                actionMode = AIMode.Transporting;
                break;
            case "Deployed":
                actionMode = AIMode.Deployed;
                break;
            // The accepted string is "WaitForTransport", not the enum name. An unmatched string
            // leaves actionMode unchanged.
            case "WaitForTransport":
                actionMode = AIMode.WaitingForTransport;
                break;
        }
    }
}
