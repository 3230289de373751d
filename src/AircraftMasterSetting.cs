/*
 * Flags an aircraft as AI or remote by broadcasting SetAIAircraft or SetObserverMode to this
 * object and all its children, then repeats the same broadcast at 2.5, 5, 10 and 15 seconds.
 */
using UnityEngine;

public class AircraftMasterSetting : MonoBehaviour {
 
	public bool isAI_Aircraft = false;
    public bool isREMOTE = false;

    public Collider[] collidersToIgnore;

	void Awake(){

        // Includes colliders on this object itself as well as on every child.
        collidersToIgnore = this.transform.GetComponentsInChildren<Collider>();
       

        if(isAI_Aircraft){
			this.BroadcastMessage("SetAIAircraft", SendMessageOptions.DontRequireReceiver);
		}

        if(isREMOTE){
            this.BroadcastMessage("SetObserverMode", SendMessageOptions.DontRequireReceiver);
        }

        // Each delayed LateStart resends the flags, so receivers that did not exist yet at Awake
        // still get them.
        Invoke("LateStart", 2.5f);
        Invoke("LateStart", 5f);
        Invoke("LateStart", 10f);
        Invoke("LateStart", 15f);

    }

    void LateStart()
    {
        if (isAI_Aircraft)
        {
            this.BroadcastMessage("SetAIAircraft", SendMessageOptions.DontRequireReceiver);
        }

        if (isREMOTE)
        {
            this.BroadcastMessage("SetObserverMode", SendMessageOptions.DontRequireReceiver);
        }
    }
}
