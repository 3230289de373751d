/*
 * Calls fireRadar.LockTarget every 0.25 seconds, first 0.25 seconds after Start, rather than every
 * frame.
 */
using UnityEngine;

public class AutoLock : MonoBehaviour
{
	public FireRadarDisplay fireRadar;

	private float time_period = 0.25f;

	private void Start()
	{
		base.InvokeRepeating("SlowUpdate", this.time_period, this.time_period);
	}

	private void SlowUpdate()
	{
		this.fireRadar.LockTarget();
	}
}
