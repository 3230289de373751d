using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The formation of a team leader (active only on the leader's plane): hands each wingman a slot
/// that flies with the leader, echelon left and right behind it. When the leader goes down
/// (TransferLeader), the first wingman still flying takes the lead and the others re-form on it.
/// </summary>
public class FormationManager : MonoBehaviour {

	public string teamID;
	public List<Transform> positions = new List<Transform> ();
	public float spacing = 60f;

	private List<GameObject> members = new List<GameObject> ();

	void Awake () {
		while (members.Count < positions.Count) {
			members.Add (null);
		}
	}

	/// <summary>
	/// The slot of the requester (an AI plane's ActionManager_AI object), given on its first call.
	/// </summary>
	public Transform requestPosition (GameObject requester) {
		for (int i = 0; i < members.Count; i++) {
			if (members [i] == requester) {
				return positions [i];
			}
		}
		for (int i = 0; i < members.Count; i++) {
			if (!IsFlying (members [i])) {
				members [i] = requester;
				return positions [i];
			}
		}
		members.Add (requester);
		positions.Add (MakeSlot (positions.Count));
		return positions [positions.Count - 1];
	}

	/// <summary>
	/// Slot n: alternately right and left, one spacing further out and back per pair.
	/// </summary>
	Transform MakeSlot (int n) {
		Transform slot = new GameObject ().transform;
		slot.name = "FormationPosition_" + n;
		slot.parent = transform;
		float side = (n % 2 == 0) ? 1f : -1f;
		float row = n / 2 + 1;
		slot.localPosition = new Vector3 (side * row * spacing, 0f, -row * spacing);
		slot.localEulerAngles = Vector3.zero;
		return slot;
	}

	bool IsFlying (GameObject member) {
		if (member == null) {
			return false;
		}
		ActionManager_AI am = member.GetComponent<ActionManager_AI> ();
		if (am == null || am.simDamage == null) {
			return false;
		}
		return am.simDamage.health > 0 && !am.simDamage.name.ToLower ().Contains ("downed");
	}

	void TransferLeader () {
		ActionManager_AI leader = null;
		Transform p = transform.parent;
		while (p != null && leader == null) {
			leader = p.GetComponent<ActionManager_AI> ();
			p = p.parent;
		}

		List<ActionManager_AI> wingmen = new List<ActionManager_AI> ();
		foreach (GameObject member in members) {
			if (IsFlying (member)) {
				wingmen.Add (member.GetComponent<ActionManager_AI> ());
			}
		}
		members.Clear ();
		positions.Clear ();
		gameObject.SetActive (false);

		if (wingmen.Count == 0) {
			return;
		}

		ActionManager_AI newLeader = wingmen [0];
		if (leader) {
			newLeader.wayPointIndex = leader.wayPointIndex;
		}
		newLeader.MakeFormationLeader ();
		newLeader.myFormation.teamID = teamID;
		newLeader.myFormation.gameObject.SetActive (true);

		for (int i = 1; i < wingmen.Count; i++) {
			wingmen [i].tFormationPosition = newLeader.myFormation.requestPosition (wingmen [i].gameObject);
			wingmen [i].followFlightAI.tTarget = wingmen [i].tFormationPosition;
		}
	}
}
