using UnityEngine;

public class SimVisualEffect : MonoBehaviour
{							
	public GameObject cameraManager;	
	public SimAircraft aircraft;
	
	private float grndspeed;
	
	// Use this for initialization
	void Start ()
	{
		// The camera manager is looked up by tag, so this overwrites any value set in the
		// inspector.
		cameraManager = GameObject.FindGameObjectWithTag("CamManager");
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
