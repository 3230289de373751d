/*
 * Shows mission text on the map panel from static strings that any code can set. Update rebuilds
 * the text every frame, so a change appears on the next frame, and Clear blanks all six strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPanelController : MonoBehaviour {
	public static string strMapObjective = string.Empty;
	public static string strObjectiveCompletion = string.Empty;
	public static string strObjectiveBonus = string.Empty;
	public static string strMissionTimelapse = string.Empty;
	public static string strRefuelBonus = string.Empty;
	public static string strTotalReceivedBonus = string.Empty;
	public Text txtObjectives;
		
	void Update () {

		// The refuel bonus comes before the mission timelapse, and empty strings still leave their
		// blank-line separators.
		txtObjectives.text = strMapObjective + "\n\n"
							+ strObjectiveCompletion + "\n\n"
							+ strObjectiveBonus + "\n\n"
							+ strRefuelBonus + "\n\n"
							+ strMissionTimelapse + "\n\n"
							+ strTotalReceivedBonus;

	}

	public static void Clear () {
		strMapObjective = string.Empty;
		strObjectiveCompletion = string.Empty;
		strObjectiveBonus = string.Empty;
		strMissionTimelapse = string.Empty;
		strRefuelBonus = string.Empty;
		strTotalReceivedBonus = string.Empty;
	}
	
	public void RespawnButton_Click () {
	}
	
	public static void UpdateTotalReceivedBonus () {
		
		strTotalReceivedBonus = "Total Received Bonus: " + GlobalGameSession.my_completion_bonus.ToString() + " XP";
	
	}
	
}
