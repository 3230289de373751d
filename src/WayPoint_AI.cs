using UnityEngine;

/// <summary>
/// One turn point of an AI team's route: a trigger on layer 17 that the team's planes fly through
/// in index order. NextWP links the route (a loop or a line ending on an END point); the action
/// tells the plane what to do on the way to it.
/// </summary>
public class WayPoint_AI : MonoBehaviour {

	public enum WP_ACTION {
		NONE,
		BOMB,
		PATROL,
		END
	}

	public int index;
	public string teamID;
	public WayPoint_AI NextWP;
	public WP_ACTION waypointAction = WP_ACTION.NONE;
	public float targetSpeed;

	void Awake () {
		gameObject.layer = 17;
	}

	void SetTeamID (string _teamID) {
		teamID = _teamID;
	}
}
