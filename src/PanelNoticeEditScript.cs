/*
 * Edits the unit notice: opening the panel loads the current notice from PanelMyUnitManager, and
 * saving sends the whole unit record back through UnitWWWLib with only the notice taken from the
 * input.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelNoticeEditScript : MonoBehaviour
{
    public PanelMyUnitManager myUnit;
    public InputField inpNotice;

    void OnEnable()
    {
        inpNotice.text = myUnit.mygroupNotice;
    }

    public void SaveButton_click()
    {
        FindObjectOfType<UnitWWWLib>().UnitUpdate(myUnit.myGroupID,
            myUnit.mygroupMotto,
            myUnit.mygroupDesc,
            inpNotice.text,
            myUnit.mygroupEmail,
            myUnit.mygroupWebLink);
        // The panel closes at once, and two seconds later GetGroupInfo on the unit panel reloads
        // the record with the new notice and rebuilds the member list.
        myUnit.BroadcastMessage("GetGroupInfo", 2.0f);

        gameObject.SetActive(false);
    }
}
