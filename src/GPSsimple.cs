/*
 * Drives a simple GPS readout every updatePeriod seconds. It shows the ground track from the
 * aircraft's velocity, plus the name, distance and bearing of the current turn point, which
 * advances once the aircraft is close. Start puts the object tagged wpHome in the first turn-point
 * slot and creates a child helper transform used only to aim at turn points. SlowUpdate does
 * nothing while the aircraft has no rigidbody.
 */
using System;
using UnityEngine;

public class GPSsimple : MonoBehaviour
{
	public SimAircraft aircraft;

	public Transform[] turnPoints;

	public int curTPIndex;

	public TextMesh textTrack;

	public TextMesh textTP;

	public TextMesh textDist;

	public TextMesh textBrg;

	public float updatePeriod = 0.5f;

	private float trk;

	private float dist;

	private float brg;

	private Transform t;

	private Transform temp;

	private void Start()
	{
		base.InvokeRepeating("SlowUpdate", 0f, this.updatePeriod);
		this.t = base.transform;
		this.temp = new GameObject().transform;
		this.temp.parent = this.t;
		this.temp.localPosition = Vector3.zero;
		this.temp.localEulerAngles = Vector3.zero;
		this.turnPoints[0] = GameObject.FindGameObjectWithTag("wpHome").transform;
	}

	private void SlowUpdate()
	{
		if (this.aircraft.myRigid == null)
		{
			return;
		}
		// ContAngle gives the velocity's angle from world forward, signed by AngleDir about world
		// up. Negative results are shifted by 360 to read 0–359, so −90 becomes 270.
		this.trk = Mathf.RoundToInt(this.ContAngle(Vector3.forward, this.aircraft.myRigid.velocity, Vector3.up));
		if (this.trk < 0f)
		{
			this.trk += 360f;
		}
		if (this.trk == -1f)
		{
			this.textTrack.text = "___";
		}
		else
		{
			this.textTrack.text = string.Format("{0:000}", this.trk);
		}
		if (this.turnPoints.Length > 0)
		{
			this.textTP.text = this.turnPoints[this.curTPIndex].name;
			this.dist = Vector3.Distance(this.aircraft.transform.position, this.turnPoints[this.curTPIndex].position);
			// Distance is straight-line in metres, multiplied by 1/1852 to give nautical miles,
			// and shown with one decimal place.
			this.textDist.text = string.Format("{0: 0.0}", Math.Round((double)this.dist * 0.0005399570218287408, 1));
			this.temp.LookAt(this.turnPoints[this.curTPIndex]);
			// Pitch is zeroed so the bearing is measured level. It is the signed angle from this
			// object's forward to the direction of the turn point, negated and wrapped to 0–359.
			this.temp.localEulerAngles = new Vector3(0f, this.temp.localEulerAngles.y, this.temp.localEulerAngles.z);
			this.brg = (float)(-Mathf.RoundToInt(this.ContAngle(this.temp.forward, this.t.forward, this.t.up)));
			if (this.brg < 0f)
			{
				this.brg += 360f;
			}
			this.textBrg.text = string.Format("{0:000}", this.brg);
			// Within half a nautical mile of the turn point, measured level, the next one is shown, after the last home.
			Vector3 toTP = this.turnPoints[this.curTPIndex].position - this.aircraft.transform.position;
			if (new Vector2(toTP.x, toTP.z).magnitude < 926f) this.curTPIndex = (this.curTPIndex + 1) % this.turnPoints.Length;
		}
		else
		{
			this.textTP.text = "__________";
			this.textDist.text = "____";
			this.textBrg.text = "___";
		}
	}

	private float ContAngle(Vector3 fwd, Vector3 targetDir, Vector3 upDir)
	{
		float num = Vector3.Angle(fwd, targetDir);
		if (this.AngleDir(fwd, targetDir, upDir) == -1f)
		{
			return -num;
		}
		return num;
	}

	private float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
	{
		Vector3 lhs = Vector3.Cross(fwd, targetDir);
		float num = Vector3.Dot(lhs, up);
		if (num > 0f)
		{
			return 1f;
		}
		if (num < 0f)
		{
			return -1f;
		}
		return 0f;
	}
}
