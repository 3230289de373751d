/*
 * Speaks gunner call-outs about aircraft targets. After a 10-second delay, SlowUpdate broadcasts
 * CheckTarget every 3 seconds. CheckTarget takes the AI gunner's target while the gunner object is
 * active, and otherwise the radar's closest target. A newly seen aircraft gets an incoming-bandits
 * clip, then a clock-position clip chosen by its bearing and its height relative to this object.
 * When the same target is seen again and its name contains "downed", a destroyed clip plays once
 * for that target. The talking flag keeps call-outs from overlapping, and AnnounceEject stops the
 * periodic checks before it speaks.
 */
using UnityEngine;
using System.Collections;

public class SimGunnerVoice : MonoBehaviour {
	public AIGunner aiGunner;
	public SimRadar simRadar;
	public AudioClip[] o_clock;
	public AudioClip[] o_clock_high;
	public AudioClip[] o_clock_low;
	public AudioClip in_coming_bandits;
	public AudioClip eject_now;
	public AudioClip[] bandit_destroyed;
	public Transform tTarget;
	private Transform tLooker;
	private Transform tPrevTarget;
	private Transform t;
	private bool talking;
	private int clock_ind = 12;
	private ArrayList downedTargetList = new ArrayList();

	void Start () {
		t = transform;
		// Helper transform placed at this object's origin, so LookAt on it gives the target's
		// bearing in this object's local frame.
		tLooker = new GameObject().transform;
		tLooker.parent = transform;
		tLooker.localPosition = Vector3.zero;
		InvokeRepeating("SlowUpdate", 10, 3);
		GetComponent<AudioSource>().volume = 0.75f;
	}

	void SlowUpdate () {
		BroadcastMessage("CheckTarget");
	}

	/// <summary>
	/// Unity starts this as a coroutine when it is reached through BroadcastMessage. A call that
	/// arrives while talking is true does nothing, and it is not queued.
	/// </summary>
	IEnumerator CheckTarget () {
		if (aiGunner.gameObject.activeSelf) {
			tTarget = aiGunner.myTarget;
		}
		else{
			tTarget = simRadar.closestTarget;
		}
		if (tTarget != null) {
			if (talking == false) {
				if (tTarget.tag == "Aircraft") {
					talking = true;
					if (tTarget != tPrevTarget) {
						tPrevTarget = tTarget;
						tLooker.LookAt(tTarget);
						int target_alt = 0;
						if(tTarget.position.y > t.position.y){
							target_alt = 1;
						}
						else if(tTarget.position.y < t.position.y){
							target_alt = -1;
						}
						// Each clock hour covers 30 degrees of local yaw centred on that hour. For
						// example, yaw 100 falls in 75–105 and gives 3 o'clock, while 350 or 10
						// gives 12.
						if (tLooker.localEulerAngles.y >= 345 || tLooker.localEulerAngles.y < 15) {
							clock_ind = 12;
						}
						if (tLooker.localEulerAngles.y >= 15) {
							if (tLooker.localEulerAngles.y < 45) {
								clock_ind = 1;
							}
						}
						if (tLooker.localEulerAngles.y >= 45) {
							if (tLooker.localEulerAngles.y < 75) {
								clock_ind = 2;
							}
						}
						if (tLooker.localEulerAngles.y >= 75) {
							if (tLooker.localEulerAngles.y < 105) {
								clock_ind = 3;
							}
						}
						if (tLooker.localEulerAngles.y >= 105) {
							if (tLooker.localEulerAngles.y < 135) {
								clock_ind = 4;
							}
						}
						if (tLooker.localEulerAngles.y >= 135) {
							if (tLooker.localEulerAngles.y < 165) {
								clock_ind = 5;
							}
						}
						if (tLooker.localEulerAngles.y >= 165) {
							if (tLooker.localEulerAngles.y < 195) {
								clock_ind = 6;
							}
						}
						if (tLooker.localEulerAngles.y >= 195) {
							if (tLooker.localEulerAngles.y < 225) {
								clock_ind = 7;
							}
						}
						if (tLooker.localEulerAngles.y >= 225) {
							if (tLooker.localEulerAngles.y < 255) {
								clock_ind = 8;
							}
						}
						if (tLooker.localEulerAngles.y >= 255) {
							if (tLooker.localEulerAngles.y < 285) {
								clock_ind = 9;
							}
						}
						if (tLooker.localEulerAngles.y >= 285) {
							if (tLooker.localEulerAngles.y < 315) {
								clock_ind = 10;
							}
						}
						if (tLooker.localEulerAngles.y >= 315) {
							if (tLooker.localEulerAngles.y < 345) {
								clock_ind = 11;
							}
						}
						GetComponent<AudioSource>().PlayOneShot(in_coming_bandits);
						yield return new WaitForSeconds(in_coming_bandits.length + 0.25f);
						if (target_alt > 0) {
							// Clip arrays are indexed at clock_ind - 1, so each array needs twelve
							// clips ordered from 1 o'clock to 12 o'clock.
							GetComponent<AudioSource>().PlayOneShot(o_clock_high[clock_ind - 1]);
						}
						else if(target_alt < 0){
							GetComponent<AudioSource>().PlayOneShot(o_clock_low[clock_ind - 1]);
						}
						else{
							GetComponent<AudioSource>().PlayOneShot(o_clock[clock_ind - 1]);
						}
						yield return new WaitForSeconds(o_clock[clock_ind - 1].length + 0.25f);
						
					} else {
						// Recording the target stops its destroyed call-out from repeating on
						// later checks.
						if (tTarget.name.ToLower().Contains("downed") && !downedTargetList.Contains(tTarget)) {
							downedTargetList.Add(tTarget);
							AudioClip clip = bandit_destroyed[Random.Range(0, bandit_destroyed.Length)];
							GetComponent<AudioSource>().PlayOneShot(clip);
							yield return new WaitForSeconds(clip.length + 0.25f);
						}
					}
					talking = false;
				}
			}
		}
	}

	IEnumerator AnnounceEject () {
		// Stops further CheckTarget broadcasts, then waits frame by frame for any call-out in
		// progress to finish, so the eject clip plays alone.
		CancelInvoke("SlowUpdate");
		while (talking) {
			yield return null;
		}
		if (talking == false) {
			talking = true;
			GetComponent<AudioSource>().PlayOneShot(eject_now);
			yield return new WaitForSeconds(eject_now.length + 0.25f);
			talking = false;
		}
	}
}
