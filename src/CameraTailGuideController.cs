/*
 * Follows the object tagged with targetTag, and tilts tAimSpot by a smoothed multiple of the
 * aircraft's local angular velocity x.
 */
using UnityEngine;

public class CameraTailGuideController : MonoBehaviour {

	public string targetTag = "Player";

	public Transform target;

	public Transform tAimSpot;

    public SimAircraft acf;

	private GameObject go;

	private Transform t;

	public float factor = 100;

	public float smooth = 1f;

	private float targetAngle = 0;

	void Start () {

		t = transform;

	}

	void Update ()
	{
		if (target == null)
		{
			go = GameObject.FindGameObjectWithTag(targetTag);

			if (go)
			{

				target = go.transform;

				// The target needs a child named "FlightSimulation" that carries a SimAircraft.
				acf = target.Find ("FlightSimulation").GetComponent<SimAircraft> ();
			}

			return;
		}

		t.position = target.position;

		t.rotation = target.rotation;

		// For example, a value of 0.1 with factor 100 moves the tilt toward 10 degrees at a rate
		// set by smooth.
		targetAngle = Mathf.Lerp (targetAngle, acf.vFuseAngularLocal.x * factor, Time.deltaTime * smooth);

		tAimSpot.localEulerAngles = new Vector3(targetAngle, 0, 0);

	}
}
