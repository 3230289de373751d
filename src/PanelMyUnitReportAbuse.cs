/*
 * Sends an abuse report about the player's unit by email through UnitWWWLib. The report button,
 * limited to one use per minute, opens an input message box whose OK calls
 * MsgBoxOKInputButton_clicked with the typed text. That method builds the support mail from the
 * player's identifiers, the unit details read from PanelMyUnitManager and part of the chat log.
 * Two seconds later it mails the report text and chat excerpt alone to the unit's email.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelMyUnitReportAbuse : MonoBehaviour
{
    /// <summary>
    /// Receives the full report and is the sender of the copy to the unit owner.
    /// </summary>
    public static string solmenixSupportEmail = "support@studio.example";

    public Text txtNotice;
    public Text chatLog;
    public PanelMyUnitManager myUnit;
    private float prevTime;

    // ############## REPORT ABUSES ##############

    public void ReportButton_Click()
    {
        // The prevTime > 0 check lets the first report through even within the first minute of
        // play; after that, reports need 60 seconds between them. Example: with the last report at
        // 100 seconds, a click at 130 is refused and one at 161 proceeds.
        if ((Time.time - prevTime) < 60.0f && prevTime > 0)
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Report could be sent only every one minute.\nTry again after one minute");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            return;
        }
        // The timer starts when the prompt opens, so a cancelled prompt also uses up the minute.
        prevTime = Time.time;
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Anonymously report abusive behavior to the Developer.\nChat log will also be sent automatically.\nPlease tell us what happend (No need to identify who you are).");
        // 500 is passed as the input box's limit.
        SendMessageUpwards(MessageBoxCaller.MessageBoxInputLimit, 500);
        SendMessageUpwards(MessageBoxCaller.MessageBoxInputContentType, UnityEngine.UI.InputField.ContentType.Standard);
        SendMessageUpwards(MessageBoxCaller.MessageBoxInput, this.gameObject);
    }

    public IEnumerator MsgBoxOKInputButton_clicked(string input)
    {
        string content = input;
        string reporter = string.Empty;
        string unit = string.Empty;

        // The reporter block holds the player's PlayFab, title and device ids, saved email and
        // callsign; it goes only into the support mail.
        reporter = "\n\nREPORTER ID\n\n" +
            "* Playfab ID: " + PlayfabLogin.playerPlayfabID + "\n" +
                    "* Title ID:   " + PlayfabLogin.playerEntityKey.Id + "\n" +
                    "* Device ID:  " + GlobalSecurity.DeviceID() + "\n" +
                    "* Email:      " + LoginSOLMENIXAccountPanelController.ReadLocallySavedEmail() + "\n" +
                    "* Callsign:   " + GlobalPilotProfile.profileCallsign;

        unit = "\n\nUNIT INFO\n\n" +
            "* Unit Onwer: " + myUnit.mygroupEmail + "\n" +
            "* Unit Name:  " + myUnit.myGroupName + "\n" +
            "* Unit Tag:  " + myUnit.myGroupTag + "\n" +
            "* Unit ID: " + myUnit.myGroupID + "\n" +
            "* Unit Notice: " + txtNotice.text;
              
        // Only the first 1000 characters of the chat log are attached.
        content = "\n\nREPORT:\n\n" + content + 
                    "\n\nCHAT LOG:\n\n" +
                    chatLog.text.Substring(0, Mathf.Min(1000, chatLog.text.Length));

        string reporterEmail = LoginSOLMENIXAccountPanelController.ReadLocallySavedEmail();
        // A missing saved email, or one without '@', is replaced by a fixed no-reply sender.
        if (reporterEmail == null || reporterEmail == string.Empty || !reporterEmail.Contains("@")) reporterEmail = "no-reply@studio.example";

        // The support mail body is ordered as reporter block, then report with chat log, then unit
        // info.
        FindObjectOfType<UnitWWWLib>().SendEmail(GlobalPilotProfile.profileCallsign,
                                                  reporterEmail,
                                                  solmenixSupportEmail,
                                                  "Abusive Report For ---- " + 
                                                    myUnit.myGroupName + " [" + myUnit.myGroupTag + "]" + 
                                                    "[" + myUnit.myGroupID + "]",
                                                  reporter + content + unit);


        
        SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Report has been sent.\nThanks for your contribution!");
        SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);

        // The copy to the unit owner follows two seconds after the confirmation.
        yield return new WaitForSeconds(2.0f);

        // It goes out only if the unit email contains '@', and it carries just the report text and
        // chat excerpt.
        if (myUnit.mygroupEmail != null &&
            myUnit.mygroupEmail != string.Empty &&
            myUnit.mygroupEmail.Contains("@"))
        {
            FindObjectOfType<UnitWWWLib>().SendEmail("GS:WW2",
                                                    solmenixSupportEmail,
                                                    myUnit.mygroupEmail,
                                                    "Abusive report for: " +
                                                        myUnit.myGroupName + " [" + myUnit.myGroupTag + "]" + 
                                                        "[" + myUnit.myGroupID + "]",
                                                    content);
        }
    }
}
