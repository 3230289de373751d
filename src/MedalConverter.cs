/*
 * Converts G back into XP in two dialogue steps. ConvertMedal reloads the profile and opens an
 * integer input box. MsgBoxOKInputButton_clicked validates the text against the G balance and
 * stores the amounts in fields before asking for YES/NO confirmation. MsgBoxYesButton_clicked then
 * uses those stored fields, so it must follow a successful OK step. The Yes step checks the server
 * connection and the XP ownership cap before updating GlobalPilotProfile, saving, and asking an
 * ancestor to log the transaction.
 */
using UnityEngine;
using UnityEngine.UI;

public class MedalConverter : MonoBehaviour {

    /// <summary>
    /// A static initializer runs once, so the ratio in this text is the value GlobalPilotProfile
    /// held when the class was first used.
    /// </summary>
    public static string conversionMessage = "Enter amount of G you want to convert to XP\r\n (1G = " + GlobalPilotProfile.gold_silver_ratio + "XP)";
    public static string confirmMedalMessage;

    private int amountToConvert;
    private int convertedSilver;

    public void ConvertMedal()
    {

        GlobalPilotProfile._LoadSettings();
        this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
        this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, conversionMessage);
        this.SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 5);
        this.SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, InputField.ContentType.IntegerNumber);
        this.SendMessageUpwards(MessageBoxCaller.MessageBoxInput, gameObject);
    }

    public void MsgBoxOKInputButton_clicked(string goldAmount)
    {
        // Empty or spaces-only input gets a prompt instead of reaching int.Parse.
        if (!ConsistsOfWhiteSpace(goldAmount))
        {

            amountToConvert = Mathf.Abs(int.Parse(goldAmount)); // overall amount of G the player wants to convert to XP.
            // With a ratio of 100, 3 G becomes 300 XP.
            convertedSilver = amountToConvert * GlobalPilotProfile.gold_silver_ratio;


            // The G balance is checked only here; the Yes step does not check it again.
            if (GlobalPilotProfile.player_goldMedal_amount >= amountToConvert)
            {


                confirmMedalMessage = "Are you sure you want to convert " + amountToConvert + " GOLD(G) to " + convertedSilver + " EXPERIENCE (XP)?";

                this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
                this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, confirmMedalMessage);
                this.SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, gameObject);

            }
            else
            {
                this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
                this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You do not have that much GOLD(G)! Please enter lower amount.");
                this.SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
            }
        }
        else
        {
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please enter the amount of GOLD(G) you want to convert");
            this.SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
        }
    }

    /// <summary>
    /// Only the plain space character counts; an empty string returns true, while a tab returns
    /// false.
    /// </summary>
    public bool ConsistsOfWhiteSpace(string s)
    {
        foreach (char c in s)
        {
            if (c != ' ')
                return false;
        }
        return true;
    }

    public void MsgBoxYesButton_clicked()
    {

        if (!PlayFab.PlayFabClientAPI.IsClientLoggedIn() || PlayfabSOLMENIXLib.failure_detected)
        {
            PlayfabSOLMENIXLib.failure_detected = false;
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unable to access server!\nPlease check your internet connection and try again.");
            this.SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            return;
        }

     // also check overall limit
        if (convertedSilver + GlobalPilotProfile.player_silverMedal_amount > GlobalPilotProfile.player_silverMedal_amount_limit)
        {
            // Refused when the new total would exceed the cap: holding 9,800 XP with a cap of
            // 10,000, converting 300 XP would reach 10,100.
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Sorry! You cannot own more than " + GlobalPilotProfile.player_silverMedal_amount_limit + " XP");
            this.SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);

        }
        else
        {
            // XP is added and G deducted using the amounts stored by the OK step, then the profile
            // is saved.
            GlobalPilotProfile.SetSilverAmount(GlobalPilotProfile.player_silverMedal_amount + convertedSilver);
            GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount - amountToConvert);
            GlobalPilotProfile.SaveSettings(true);
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.gray);
            this.SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You got " + convertedSilver + "XP!");
            this.SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
            // Logged through the _SaveTransactionData coroutine name on an ancestor.
            this.SendMessageUpwards(VelnodexCloudAPIAccess.SaveTransactionData,"Converted "+ amountToConvert.ToString() +"G To:"+convertedSilver.ToString()+"XP");


        }
    }
}
