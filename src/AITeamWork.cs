using UnityEngine;

/// <summary>
/// Shares targets between the planes of a team so they spread over the enemies: targetEngaging is
/// this plane's target; asked to "checkEngage", it tells its own tracker (TeamEngaging) what each
/// team mate engages. teamMateCount is refreshed every two seconds.
/// </summary>
public class AITeamWork : MonoBehaviour {

	public string teamID;
	public int teamMateCount;
	public GameObject targetEngaging;

	void Start () {
		InvokeRepeating ("CountTeamMates", 0f, 2f);
	}

	void SetTeamID (string _teamID) {
		teamID = _teamID;
	}

	void CountTeamMates () {
		int count = 0;
		foreach (AITeamWork mate in FindObjectsOfType<AITeamWork> ()) {
			if (mate != this && mate.teamID == teamID) {
				count++;
			}
		}
		teamMateCount = count;
	}

	void sendMessage (string message) {
		if (message != "checkEngage") {
			return;
		}
		foreach (AITeamWork mate in FindObjectsOfType<AITeamWork> ()) {
			if (mate != this && mate.teamID == teamID) {
				BroadcastMessage ("TeamEngaging", mate.targetEngaging, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
