/*
 * Edits the contact email, motto, description and web link of the player's unit, using values
 * cached on PanelMyUnitManager. An update is sent to the unit server only when at least one field
 * differs from the cache. The cache is then overwritten with the form values.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelUnitEditProfile : MonoBehaviour {
    public PlayfabGroupLib playfabGroup;
    public PanelMyUnitManager myUnitManager;
    public InputField inpEmail;
    public InputField inpMotto;
    public InputField inpDescription;
    public InputField inpWebLink;
    public Text txtNotice;

    void OnEnable()
    {
        // Fills the form from the cached values each time the panel opens, so edits discarded
        // earlier do not persist.
        inpEmail.text = myUnitManager.mygroupEmail;
        inpMotto.text = myUnitManager.mygroupMotto;
        inpDescription.text= myUnitManager.mygroupDesc;
        inpWebLink.text = myUnitManager.mygroupWebLink;
    }

    public void SaveButton_Click()
    {
        if (inpEmail.text.Length == 0 || inpEmail.text.Contains("@") == false)
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please provide your email address for abusive report.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            return;
        }
        // ';' separates fields in the unit server's replies, so it is replaced with ',' before the
        // text is compared or sent.
        inpMotto.text = inpMotto.text.Replace(";", ",");
        inpDescription.text = inpDescription.text.Replace(";", ",");
        if (myUnitManager.mygroupEmail != inpEmail.text ||
            myUnitManager.mygroupMotto != inpMotto.text ||
            myUnitManager.mygroupDesc != inpDescription.text ||
            myUnitManager.mygroupWebLink != inpWebLink.text)
        {
            UnitWWWLib unitWWWLib = FindObjectOfType<UnitWWWLib>();
            // The current notice text is sent back unchanged, because this form does not edit it.
            unitWWWLib.UnitUpdate(myUnitManager.myGroupID, inpMotto.text, inpDescription.text, txtNotice.text, inpEmail.text, inpWebLink.text);
            // The cache is updated right after the request is issued, without waiting for the
            // server's reply.
            myUnitManager.mygroupEmail = inpEmail.text;
            myUnitManager.mygroupMotto = inpMotto.text;
            myUnitManager.mygroupDesc = inpDescription.text;
            myUnitManager.mygroupWebLink = inpWebLink.text;
           
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.green);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unit profile has been saved.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
        }
        // The panel closes whether or not anything changed.
        gameObject.SetActive(false);
    }
}
