/*
 * Each frame, moves a detached target marker to any fix the ground radar reports and clears that
 * fix so it is used once, then aims a looker at the marker to drive a clamped steering bar and two
 * range bars from the bombardier's distances.
 */
using UnityEngine; using System.Collections;

public class SimBombardierComputer : MonoBehaviour {
	public GNDRadarDisplay gndRadar;
	public AI_Bombardier ai_bombardier;
	public Transform tTargetMarker;
	public Transform tLooker;
	public Transform tSteeringBar;
	public Transform tRangeBar;
	public Transform tRangeBar2;
	
	public float steeringBarLimit = 0.0065f;
	private float steeringBarSenseFactor = 0.001f;
	
	
	private float bearing;

	void Start () {
		tTargetMarker.parent = null;
		ai_bombardier.myTarget = tTargetMarker;
	}
	
	void Update () {
		if( gndRadar.fixTarget != null ){
			tTargetMarker.position = gndRadar.fixTarget.position;
			gndRadar.fixTarget = null;
		}

		tLooker.LookAt( tTargetMarker );
		
		bearing = tLooker.localEulerAngles.y;
		// Wraps 0..360 to signed degrees: 350 becomes -10, and -10 * 0.001 = -0.01 clamps to
		// -0.0065.
		if( bearing > 180 ){
			bearing = bearing-360;
		}
		
		tSteeringBar.localPosition = new Vector3( Mathf.Max(Mathf.Min(bearing*steeringBarSenseFactor, steeringBarLimit), -steeringBarLimit), 0, 0);

		// Clamping at 10000 caps each bar's turn at 100 degrees.
		tRangeBar.localEulerAngles = new Vector3(0f, 0f, Mathf.Min(ai_bombardier.distToDrop,10000)*0.01f);
		tRangeBar2.localEulerAngles = new Vector3(0f, 0f, Mathf.Min(ai_bombardier.targetDist2D,10000)*0.01f);
		
	}
}
