/*
 * Offsets a gyro gunsight reticle from its starting local position by a lead. The lead grows with
 * the fuselage angular rate and the target range, and it is clamped and smoothed. Update runs only
 * when GlobalNetwork.isNoOutsideView is set, takes the range from rangeDisplay when one is
 * assigned, and picks the formula by codeVersion.
 */
using UnityEngine;

public class GyroGunsight : MonoBehaviour
{
	public SimAircraft aircraft;

	public SimRangeDisplay rangeDisplay;

	private Vector3 orgPos;

	private Transform t;

	public float bulletSpeed;

	public int codeVersion;

	public float targetDistance = 1000f;

	public float limit = 0.2f;

	public Vector2 centerOffset = Vector2.zero;

	private float compuFactor = 0.00275f;

	public float multiply = 1f;

	public float pilotEyeToGunsightDist = 0.65f;

	private void Start()
	{
		this.bulletSpeed = Global.bulletVelocity;
		this.t = base.transform;
		this.orgPos = this.t.localPosition;
	}

	private void Update()
	{
		if (!GlobalNetwork.isNoOutsideView)
		{
			return;
		}
		if (this.rangeDisplay)
		{
			this.targetDistance = this.rangeDisplay.distance;
		}
		Vector3 vFuseAngularLocal = this.aircraft.vFuseAngularLocal;
		float d = 0f;
		float d2 = 0f;
		int num = this.codeVersion;
		if (num != 0)
		{
			if (num == 1)
			{
				// Lead angle is angular rate times bullet flight time (distance over bulletSpeed),
				// projected onto the sight plane at pilotEyeToGunsightDist. With codeVersion
				// values other than 0 and 1, the target is orgPos plus centerOffset.
				d = -Mathf.Tan(vFuseAngularLocal.y * this.targetDistance / this.bulletSpeed) * this.pilotEyeToGunsightDist;
				d2 = Mathf.Tan(vFuseAngularLocal.x * this.targetDistance / this.bulletSpeed) * this.pilotEyeToGunsightDist;
			}
		}
		else
		{
			d = -(this.aircraft.vFuseAngularLocal.y * this.compuFactor * this.targetDistance * this.multiply);
			d2 = this.aircraft.vFuseAngularLocal.x * this.compuFactor * this.targetDistance * this.multiply;
		}
		this.t.localPosition = Vector3.Lerp(this.t.localPosition, new Vector3(this.orgPos.x + Mathf.Min(Mathf.Max(d, -this.limit * this.multiply), this.limit * this.multiply) + this.centerOffset.x * this.multiply, this.orgPos.y + Mathf.Min(Mathf.Max(d2, -this.limit * this.multiply), this.limit * this.multiply) + this.centerOffset.y * this.multiply, this.orgPos.z), Time.fixedDeltaTime * 2.5f);
	}
}
