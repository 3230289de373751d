using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The default battle referee: the two sides score victory points by kills (the room properties
/// "side_1_victory_point"/"side_2_victory_point" plus the local extra counts). Blue shows the
/// player's side and red the other, as counts and as sliders of victoryPoints. The first side to
/// reach victoryPoints wins; a side left alone in the room after the other has quit wins too,
/// unless noVictoryWhenOtherSideQuit is set. Mission referees switch it off or take its UI.
/// </summary>
public class RefereeManager : MonoBehaviour {

	public static int side1_kill_count_extra;
	public static int side2_kill_count_extra;

	public Text blueKillCount;
	public Text redKillCount;
	public Slider blueSlider;
	public Slider redSlider;
	public MapPanelController mapPanelController;

	public int victoryPoints = 20;
	public int leadForAirSupport = 5;
	public bool noVictoryWhenOtherSideQuit;

	public int side1Points;
	public int side2Points;

	private bool isBattleConcluded;
	private bool airSupportAnnounced;
	private int maxPlayerCount;

	void Awake () {
		side1_kill_count_extra = 0;
		side2_kill_count_extra = 0;
	}

	void Start () {
		Invoke ("SlowStart", 15f);
		InvokeRepeating ("SlowUpdate", 3f, 3f);
	}

	void SlowStart () {
		MapPanelController.strMapObjective = GlobalLanguage.get_String (GlobalLanguage.KeyPharses.REFEREE_OBJECTIVE);
		SendMessageUpwards ("showText", GlobalLanguage.get_String (GlobalLanguage.KeyPharses.REFEREE_OBJECTIVE), SendMessageOptions.DontRequireReceiver);
	}

	public void DisableRefereeManager () {
		CancelInvoke ();
		enabled = false;
	}

	void SlowUpdate () {
		side1Points = side1_kill_count_extra;
		side2Points = side2_kill_count_extra;
		if (!PhotonNetwork.offlineMode && PhotonNetwork.room != null) {
			ExitGames.Client.Photon.Hashtable props = PhotonNetwork.room.CustomProperties;
			if (props.ContainsKey ("side_1_victory_point")) {
				side1Points += (int)props ["side_1_victory_point"];
			}
			if (props.ContainsKey ("side_2_victory_point")) {
				side2Points += (int)props ["side_2_victory_point"];
			}
		}

		int myPoints = side1Points;
		int otherPoints = side2Points;
		if (Global.playerSide == 2) {
			myPoints = side2Points;
			otherPoints = side1Points;
		}

		if (blueKillCount) {
			blueKillCount.text = myPoints.ToString ();
		}
		if (redKillCount) {
			redKillCount.text = otherPoints.ToString ();
		}
		if (blueSlider) {
			blueSlider.value = Mathf.Clamp01 ((float)myPoints / victoryPoints);
		}
		if (redSlider) {
			redSlider.value = Mathf.Clamp01 ((float)otherPoints / victoryPoints);
		}

		if (!airSupportAnnounced && otherPoints - myPoints >= leadForAirSupport) {
			airSupportAnnounced = true;
			SendMessageUpwards ("showText", GlobalLanguage.get_String (GlobalLanguage.KeyPharses.AIRPLANE_AVAILABLE_5_KILL), SendMessageOptions.DontRequireReceiver);
		}

		if (myPoints >= victoryPoints) {
			ReportVictory ();
		} else if (otherPoints >= victoryPoints) {
			ReportLost ();
		}

		// Walk-over: the room had an opponent and now only this player is left.
		if (!PhotonNetwork.offlineMode && PhotonNetwork.room != null) {
			maxPlayerCount = Mathf.Max (maxPlayerCount, PhotonNetwork.room.PlayerCount);
			if (maxPlayerCount > 1 && PhotonNetwork.room.PlayerCount == 1 && !noVictoryWhenOtherSideQuit) {
				ReportVictory ();
			}
		}
	}

	void ReportVictory () {
		if (isBattleConcluded) {
			return;
		}
		isBattleConcluded = true;
		GlobalGameSession.my_victories = 1;
		SendMessageUpwards ("showText", GlobalLanguage.get_String (GlobalLanguage.KeyPharses.VICTORY_TO_OUR_TEAM), SendMessageOptions.DontRequireReceiver);
		Invoke ("QuitGame", 5f);
	}

	void ReportLost () {
		if (isBattleConcluded) {
			return;
		}
		isBattleConcluded = true;
		SendMessageUpwards ("showText", GlobalLanguage.get_String (GlobalLanguage.KeyPharses.BATTLE_LOST), SendMessageOptions.DontRequireReceiver);
		Invoke ("QuitGame", 5f);
	}

	void QuitGame () {
		GlobalGameSession.displaySummaryPanel = true;
		GlobalGameSession.save ();
		SendMessageUpwards ("GameStop", SendMessageOptions.DontRequireReceiver);
	}
}
