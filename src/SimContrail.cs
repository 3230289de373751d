using UnityEngine;

/// <summary>
/// Has no behaviour; contrails are spawned and driven by ContrailControl from SimJetThrust.
/// </summary>
public class SimContrail : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
