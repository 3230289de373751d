using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Receives "PromoCode" (RegisterPanelController, on FreeGoldMan): asks for a code and claims it
/// on the game server. A code's reward is an amount of G, given once.
/// </summary>
public class PromoCodeController : MonoBehaviour {

	void PromoCode () {
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Please type your promo code");
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputLimit, 20);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.Standard);
		SendMessageUpwards (MessageBoxCaller.MessageBoxInput, gameObject);
	}

	IEnumerator MsgBoxOKInputButton_clicked (string code) {
		WWW www = FindObjectOfType<VelnodexCloudAPI> ().ClaimPromoCode (code.Trim ());
		while (!www.isDone) {
			yield return null;
		}
		int reward;
		if (www.error != null || !int.TryParse (www.text, out reward)) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "This promo code is not valid or has been used.");
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
			yield break;
		}
		GlobalPilotProfile.SetGoldAmount (GlobalPilotProfile.player_goldMedal_amount + reward);
		GlobalPilotProfile.SaveSettings (true);
		SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "You have received " + reward + " G(GOLD).");
		SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);
	}
}
