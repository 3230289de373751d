/*
 * Keeps the health of a networked damageable object and its child parts matched across Photon
 * clients. Awake collects the child parts. Start links each part back to this object, asks the
 * master client for current health when this client is not the master, and places the object from
 * its instantiation data. SyncHealth pushes local health to the other clients, and the RPC
 * handlers answer requests and apply incoming values.
 */
using UnityEngine;

public class AIGroundSyncDamage : Photon.MonoBehaviour {
	public SimDamagablePart simDamage;
	public SimDamagablePart[] simDamageChildren;
    public string id;
	public Transform simDamageChildren_parent;
    private Transform tSeaLevel;



    private void Awake() {
        if (simDamageChildren_parent) {
            // There is one slot per child transform, in child order. A child without a
            // SimDamagablePart leaves a null slot, which the handlers report as health 0.
            simDamageChildren = new SimDamagablePart[simDamageChildren_parent.childCount];
	        for (int i = 0; i < simDamageChildren_parent.childCount; i++) {
		        simDamageChildren[i] = simDamageChildren_parent.GetChild(i).GetComponent<SimDamagablePart>();
	        }
        }
    }

	// Use this for initialization
	void Start () {
        Rigidbody rig = GetComponent<Rigidbody>();
        if (rig) {
            rig.isKinematic = true;
        }

		if (simDamage) simDamage.damagableSync = gameObject;
        foreach (SimDamagablePart child in simDamageChildren)
        {
            
            if (child) child.damagableSync = gameObject;
            
        }




        if (!PhotonNetwork.isMasterClient) {
            photonView.RPC("RPC_Request_health", PhotonTargets.MasterClient);
            // Children are addressed by array index, so every client needs the same child order.
            // Empty slots and inactive children are not requested.
            for (int i = 0; i < simDamageChildren.Length; ++i) {
                if (simDamageChildren[i] != null && simDamageChildren[i].gameObject.activeSelf) {
                    photonView.RPC("RPC_Request_health_child", PhotonTargets.MasterClient, i);
                }
            }
        }


        // Slot 0 holds the id matched against SpawnOnStart. Slot 1 holds a Vector3 offset measured
        // from the sea level marker.
        object[] data = photonView.instantiationData;
        id = (string)data[0];
 
        SpawnOnStart[] s = FindObjectsOfType<SpawnOnStart>();
 
      

        
        foreach (SpawnOnStart x in s)
        {
            
            if (x.id == id)
            {
                transform.parent = x.transform;
                transform.localEulerAngles = Vector3.zero;
                transform.localPosition = Vector3.zero;
            }
        }


        tSeaLevel = GameObject.FindGameObjectWithTag("SeaLevel").transform;
        Vector3 localPos = (Vector3)data[1];
        if (tSeaLevel) {

            // The offset is subtracted, so a marker at (0, 10, 0) and an offset of (5, 2, 0) give
            // a position of (-5, 8, 0).
            transform.position = tSeaLevel.position - localPos;
        }



    }



	public void SyncHealth(GameObject source) {
		if (simDamage) {
			photonView.RPC("RPC_Update_health", PhotonTargets.Others, simDamage.health);
		}
		
		// Empty slots met before the part whose name matches the source are sent as health 0. The
		// loop stops at the first name match, so slots after it are not sent.
		for (int i = 0; i < simDamageChildren.Length;++i) {
			if (simDamageChildren[i] != null && simDamageChildren[i].name == source.name) {
				photonView.RPC("RPC_Update_health_child", PhotonTargets.Others, i, simDamageChildren[i].health);
				break;
			}

            if (simDamageChildren[i] == null)
            {
                photonView.RPC("RPC_Update_health_child", PhotonTargets.Others, i, 0f);
            }

		}
	}

    // simdamage
	[PunRPC]
	private void RPC_Request_health(PhotonMessageInfo info) {
		if (simDamage) {
			photonView.RPC("RPC_Update_health", info.sender, simDamage.health);
		}
	}

    // simdamagechild
	[PunRPC]
	private void RPC_Request_health_child(int i, PhotonMessageInfo info) {
        // The index comes from a remote client, so values outside the array are dropped.
        if (simDamageChildren == null || i < 0 || i >= simDamageChildren.Length) {
            return;
        }
        if (simDamageChildren[i])
        {
            photonView.RPC("RPC_Update_health_child", info.sender, i, simDamageChildren[i].health);
        }
        else {
            photonView.RPC("RPC_Update_health_child", info.sender, i, 0f);
        }
		
	}

    // simdamage
	[PunRPC]
	private void RPC_Update_health(float _health) {
		if (simDamage) {
			simDamage.health = _health;
			simDamage.GetHealthPercent();
		}
	}

    // simdamagechild
	[PunRPC]
	private void RPC_Update_health_child(int index, float health) {

        if (simDamageChildren == null || index < 0 || index >= simDamageChildren.Length) {
            return;
        }
        
        if (simDamageChildren[index])
        {
            
            
			simDamageChildren[index].health = health;
            
			simDamageChildren[index].GetHealthPercent();
		}
	}
}
