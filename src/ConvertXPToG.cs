/*
 * Converts the player's XP into G through a message-box dialogue. ConvertXPtoG reloads the profile
 * and either reports a zero limit or asks for an amount. It passes this gameObject so the box
 * calls MsgBoxOKInputButton_clicked back with the typed text. That callback checks the server
 * connection, the XP balance and the remaining G conversion limit, in that order, then moves the
 * amounts in GlobalPilotProfile, saves, and asks an ancestor to log the transaction. All dialogue
 * traffic goes through SendMessageUpwards with message names held by MessageBoxCaller, so the
 * receivers must sit on this object or its parents.
 */
using UnityEngine;
using UnityEngine.UI;


public class ConvertXPToG : MonoBehaviour {
	private string conversionMessage;


	public void ConvertXPtoG()
	{
        GlobalPilotProfile._LoadSettings();

        // A limit of zero or less means nothing can be converted, so no input box is offered.
        if (GlobalPilotProfile.player_gold_conversion_limit <= 0)
        {
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Your convert limit is 0. Purchase GOLD to increase your convert limit.");
            this.SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
        }
        else
        {

            // The XP maximum shown is the G limit times the ratio; with a limit of 5 G and a ratio
            // of 100 it reads 500 XP.
            conversionMessage = "Enter amount of XP (max " + (GlobalPilotProfile.player_gold_conversion_limit * GlobalPilotProfile.XP_G_ratio) + ") for convert to G (GOLD).\r\n ( Conversion ratio: "
            + GlobalPilotProfile.XP_G_ratio + " XP = 1 G)\n Your G (GOLD) convert limit is " + GlobalPilotProfile.player_gold_conversion_limit + " G or maximum "
            + GlobalPilotProfile.player_gold_conversion_limit * GlobalPilotProfile.XP_G_ratio + " XP.";

            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, conversionMessage);
            // Input is capped at five characters of integer content.
            this.SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 5);
            this.SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.IntegerNumber);
            this.SendMessageUpwards(MessageBoxCaller.MessageBoxInput, gameObject);
        }
	}

	public void MsgBoxOKInputButton_clicked(string XPAmount)
	{

        // Abs turns a typed negative such as -300 into 300.
        int amountToConvert = Mathf.Abs(int.Parse(XPAmount)); // overall amount of XP the player wants to convert to G.
        // With a ratio of 100, 300 XP gives 3 G.
        int convertedSilver= Mathf.RoundToInt((float)(amountToConvert / GlobalPilotProfile.XP_G_ratio));

        if (!PlayFab.PlayFabClientAPI.IsClientLoggedIn() || PlayfabSOLMENIXLib.failure_detected)
        {
            // The failure flag is cleared so the next attempt tests the connection afresh.
            PlayfabSOLMENIXLib.failure_detected = false;
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unable to access server!\nPlease check your internet connection and try again.");
            this.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            return;
        }
			
		if(amountToConvert <= GlobalPilotProfile.player_silverMedal_amount)
		{

            // The G limit is compared with the G produced, not with the XP typed.
            if ( convertedSilver > GlobalPilotProfile.player_gold_conversion_limit)
            {
                this.SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
                this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Sorry! You cannot convert more than the limit. " + "\n"
                    + " Your G (GOLD) convert limit is " + GlobalPilotProfile.player_gold_conversion_limit + " G or maximum "
                    + GlobalPilotProfile.player_gold_conversion_limit * GlobalPilotProfile.XP_G_ratio + " XP." + "\n" + "Purchase GOLD to increase your convert limit.");
                this.SendMessageUpwards (MessageBoxCaller.MessageBoxOK, gameObject);
            }
            else
            {
                // The limit drops by the G gained and XP drops by the full amount entered; the
                // message below is built after these setters and reads the profile again.
                GlobalPilotProfile.SetConvLimit(GlobalPilotProfile.player_gold_conversion_limit - convertedSilver);
                GlobalPilotProfile.SetGoldAmount (GlobalPilotProfile.player_goldMedal_amount +  convertedSilver);
                GlobalPilotProfile.SetSilverAmount (GlobalPilotProfile.player_silverMedal_amount - amountToConvert);
                GlobalPilotProfile.SaveSettings(true);
                this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
                this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You've got " + convertedSilver + " G "+ "\n"
                    + "Your G convert limit is "+ GlobalPilotProfile.player_gold_conversion_limit + " G or maximum "
                    + GlobalPilotProfile.player_gold_conversion_limit * GlobalPilotProfile.XP_G_ratio + " XP." + "\n" + "Purchase GOLD to increase your convert limit.");
                this.SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
                // The message name matches the _SaveTransactionData coroutine in
                // VelnodexCloudAPIAccess, which uploads this record.
                this.SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData,"Converted "+ amountToConvert.ToString() +" XP to "+ convertedSilver.ToString() + " G");
            }

		}
		else
		{
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
			this.SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "You do not have that much XP! Please enter lower amount.");
			this.SendMessageUpwards (MessageBoxCaller.MessageBoxOK, gameObject);
		}
	}
}
