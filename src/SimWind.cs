/*
 * Every five seconds, picks a random target wind from the chosen compass direction. Each physics
 * step, eases the current wind toward that target and broadcasts it as SetWind to the object
 * tagged Player.
 */
using UnityEngine;

public class SimWind : MonoBehaviour
 {
 	
 	public Vector3 vWind;
 	public float vWindMax = 10.0f;
 	public float vWindMin = 1.0f;
	public Vector3 v;
	public enum WindDirection {N,S,E,W,NE,NW,SE,SW,Calm};
	public WindDirection windDir;
	public GameObject player;
	private float xDir, zDir;
private void Start () {
		InvokeRepeating("SlowUpdate", 0, 5);
	}

	private void SlowUpdate () {
		switch (windDir) {
			case WindDirection.N :
				xDir = 0.0f;
				zDir = 1.0f;
				break;
			case WindDirection.S :
				xDir = 0.0f;
				zDir = -1.0f;
				break;
			case WindDirection.E :
				xDir = 1.0f;
				zDir = 0.0f;
				break;
			case WindDirection.W :
				xDir = -1.0f;
				zDir = 0.0f;
				break;
			// Diagonals set both axes to one without normalising, so their speed can exceed
			// vWindMax.
			case WindDirection.NE :
				xDir = 1.0f;
				zDir = 1.0f;
				break;
			case WindDirection.NW :
				xDir = -1.0f;
				zDir = 1.0f;
				break;
			case WindDirection.SE :
				xDir = 1.0f;
				zDir = -1.0f;
				break;
			case WindDirection.SW :
				xDir = -1.0f;
				zDir = -1.0f;
				break;
			case WindDirection.Calm :
				xDir = 0.0f;
				zDir = 0.0f;
				break;
		}
		// Each axis draws its own random speed, vertical wind stays zero, and Calm gives a zero
		// target.
		v = new Vector3(Random.Range(vWindMin, vWindMax) * xDir, 0, Random.Range(vWindMin, vWindMax) * zDir);
	}


private void FixedUpdate () {
		// Each step closes only deltaTime*0.1 of the gap, 0.2% at a 0.02 s step.
		vWind = Vector3.Lerp(vWind, v, Time.deltaTime * 0.1f);
		// No wind is sent on the step that searches for the player.
		if (player == null) {
			player = GameObject.FindGameObjectWithTag("Player");
		} else {
			player.BroadcastMessage("SetWind", vWind, SendMessageOptions.DontRequireReceiver);
		}
		
	}
}
