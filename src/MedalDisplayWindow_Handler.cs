/*
 * Rewrites two labels every frame with the current G and XP balances from GlobalPilotProfile, so
 * they track any change.
 */
using UnityEngine;
using UnityEngine.UI;

public class MedalDisplayWindow_Handler : MonoBehaviour {

	public Text goldMedalText;
	public Text silverMedalText;

	// Update is called once per frame
	void Update () {
		goldMedalText.text ="G "+ GlobalPilotProfile.player_goldMedal_amount.ToString ();
		silverMedalText.text ="XP "+ GlobalPilotProfile.player_silverMedal_amount.ToString ();

	}
}
