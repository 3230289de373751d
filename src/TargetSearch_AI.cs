using UnityEngine;

/// <summary>
/// Patrol search for an AI plane (switched on at a PATROL waypoint): every second it looks at the
/// radar for the nearest enemy still flying, gives it to the dogfight AI and puts the plane in
/// ATTACK mode. When the target is lost (DisableAttackMode) or the attack ends, the plane goes
/// back to what it was doing; when the dogfight gets too low (AGLTooLow) it breaks off and may
/// re-engage after reEngageDelay seconds.
/// </summary>
public class TargetSearch_AI : MonoBehaviour {

	public DogFight_AI dogfightAI;
	public SimRadar simRadar;

	public float searchPeriod = 1f;
	public float reEngageDelay = 5f;

	private ActionManager_AI actionManager;
	private ActionManager_AI.AIMODE modeBeforeAttack = ActionManager_AI.AIMODE.WAYPOINT;
	private bool breakingOff;

	void OnEnable () {
		Transform p = transform.parent;
		while (p != null && actionManager == null) {
			actionManager = p.GetComponent<ActionManager_AI> ();
			p = p.parent;
		}
		if (simRadar == null && dogfightAI != null) {
			simRadar = dogfightAI.simRadar;
		}
		// The dogfight runs only while there is a target.
		if (dogfightAI != null && dogfightAI.myTarget == null) {
			dogfightAI.gameObject.SetActive (false);
		}
		InvokeRepeating ("Search", searchPeriod, searchPeriod);
	}

	void OnDisable () {
		CancelInvoke ("Search");
		CancelInvoke ("ReEngage");
		breakingOff = false;
	}

	void Search () {
		if (breakingOff || dogfightAI == null || actionManager == null) {
			return;
		}
		if (dogfightAI.gameObject.activeSelf && dogfightAI.myTarget != null) {
			return;
		}
		if (actionManager.simDamage == null || actionManager.simDamage.health <= 0) {
			return;
		}
		Transform target = PickTarget ();
		if (target == null) {
			return;
		}
		dogfightAI.myTarget = target;
		dogfightAI.gameObject.SetActive (true);
		if (actionManager.currentMode != ActionManager_AI.AIMODE.ATTACK) {
			modeBeforeAttack = actionManager.currentMode;
			actionManager.SetAIMode (ActionManager_AI.AIMODE.ATTACK);
		}
	}

	/// <summary>
	/// The nearest radar contact that is not downed and not on this plane's side.
	/// </summary>
	Transform PickTarget () {
		if (simRadar == null) {
			return null;
		}
		float mySide = actionManager.simDamage.mySide;
		return GNDRadarDisplay.Nearest (simRadar.targetList, transform.position, target => {
			SimDamagablePart part = null;
			Transform p = target;
			while (p != null && part == null) {
				part = p.GetComponent<SimDamagablePart> ();
				p = p.parent;
			}
			return part == null || !(part == actionManager.simDamage || part.mySide == mySide || part.name.ToLower ().Contains ("downed"));
		});
	}

	void DisableAttackMode () {
		dogfightAI.myTarget = null;
		dogfightAI.gameObject.SetActive (false);
	}

	void AGLTooLow () {
		if (breakingOff) {
			return;
		}
		breakingOff = true;
		dogfightAI.gameObject.SetActive (false);
		Invoke ("ReEngage", reEngageDelay);
	}

	void ReEngage () {
		breakingOff = false;
	}

	/// <summary>
	/// Sent up by the dogfight AI when it is switched off.
	/// </summary>
	void OnActionTrackCompleted () {
		if (actionManager != null && actionManager.currentMode == ActionManager_AI.AIMODE.ATTACK) {
			actionManager.SetAIMode (modeBeforeAttack);
		}
	}
}
