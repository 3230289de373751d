/*
 * Computes where a bomb released now would land. It keeps a ground marker under the aircraft,
 * turned to its heading, and an aim marker that distance ahead. Awake creates both only when an
 * outside view exists or a bombsight is equipped, and gives the aim marker a trigger sphere tagged
 * AimSpot only with an outside view. Enabling the component shows the aim marker and disabling it
 * hides it; Update does nothing without it.
 */
using UnityEngine;

public class PlayerBombardierComputer : MonoBehaviour
{
	public SimAircraft acf;

	public float height;

	public float myV;

	public float distToDrop;

	public float targetDist2D;

	private Transform t;

	private float myAngle;

	private Vector3 v;

	private float g = 9.80665f;

	private Vector3 temp;

	public Transform tGNDspot;

	public Transform tAimSpot;

	public bool bombSightEquipped;

	private void Awake()
	{
		if (GlobalNetwork.isNoOutsideView && !this.bombSightEquipped)
		{
			return;
		}
		this.t = base.transform;
		this.tGNDspot = new GameObject().transform;
		this.tGNDspot.parent = null;
		this.tGNDspot.name = "Player Bombardier GNDSpot";
		this.tAimSpot = new GameObject().transform;
		this.tAimSpot.parent = this.tGNDspot;
		this.tAimSpot.name = "Player Bombardier AimSpot";
		this.tAimSpot.gameObject.layer = 5;
		if (!GlobalNetwork.isNoOutsideView)
		{
			this.tAimSpot.gameObject.AddComponent<SphereCollider>();
			this.tAimSpot.GetComponent<Collider>().isTrigger = true;
			this.tAimSpot.tag = "AimSpot";
		}
	}

	private void OnEnable()
	{
		if (this.tAimSpot)
		{
			this.tAimSpot.gameObject.SetActive(true);
		}
	}

	private void OnDisable()
	{
		if (this.tAimSpot)
		{
			this.tAimSpot.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		if (!this.tAimSpot)
		{
			return;
		}
		this.v = this.acf.myRigid.velocity;
		this.myV = this.v.magnitude;
		// Climb angle of the velocity in radians, zero when level and positive when climbing.
		this.myAngle = (90f - Vector3.Angle(Vector3.up, this.v)) * 0.017453292f;
		this.height = this.acf.altitudeAGL;
		// Drag-free projectile range from height h at speed v and angle θ. Level at 100 m/s from
		// 490 m gives 100 × √(2 × 9.80665 × 490) / 9.80665 ≈ 1000 m.
		this.distToDrop = this.myV * Mathf.Cos(this.myAngle) * (this.myV * Mathf.Sin(this.myAngle) + Mathf.Sqrt(this.myV * this.myV * Mathf.Pow(Mathf.Sin(this.myAngle), 2f) + 2f * this.g * this.height)) / this.g;
		this.tGNDspot.position = new Vector3(this.t.position.x, this.t.position.y - this.height, this.t.position.z);
		this.tGNDspot.eulerAngles = new Vector3(0f, this.t.eulerAngles.y, 0f);
		this.tAimSpot.localPosition = new Vector3(0f, 0f, this.distToDrop);
	}
}
