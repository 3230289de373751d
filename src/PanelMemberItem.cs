/*
 * Drives one row in the unit's member or pending-application list. PanelMyUnitManager fills its
 * fields when it creates the row. OnEnable then decides whether the edit button is usable. The
 * accept flow answers a pending application through PlayfabGroupLib, and the edit button hands
 * this row's identity to PanelMemberEditManager. Results come back to the On... methods here and
 * end with RefreshData sent upwards.
 */
using PlayFab;
using PlayFab.EntityModels;
using UnityEngine;
using UnityEngine.UI;

public class PanelMemberItem : MonoBehaviour
{
    public Text txtName;
    public Text txtRole;
    public string playerName;
    public string groupID;
    public string playerPlayFabID;
    public EntityKey playerEntityKey;
    public string roleName;
    public string roleId;

    PlayfabGroupLib playfabGroup;

    public Button editButton;
    public PanelMemberEditManager panelPlayerEdit;

    public void OnEnable()
    {
        // Rows without an assigned edit button, such as pending rows may be, skip this block
        // through the null check on the reference.
        if (editButton)
        {
            // Editing starts disabled and is enabled only for someone other than the local player:
            // admins may edit anyone, officers only rows whose roleId is members, and any other
            // role edits nobody.
            editButton.interactable = false;
            if (playerEntityKey.Id != PlayfabLogin.playerEntityKey.Id)
            {
                switch (FindObjectOfType<PanelMyUnitManager>().myRoleId)
                {
                    case "admins":
                        editButton.interactable = true;
                        break;
                    case "officers":
                        if (roleId == "members") editButton.interactable = true;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    // ############ APPLICATION ACCEPTANCE ############

    public void acceptButton_Click()
    {
        SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.green);
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Allow " + playerName.ToUpper() + " to join the unit?");
        // YES accepts the application in MsgBoxYesButton_clicked; NO rejects it by removing the
        // application in MsgBoxNoButton_clicked.
        SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, this.gameObject);
    }

    public void MsgBoxYesButton_clicked()
    {
        playfabGroup = FindObjectOfType<PlayfabGroupLib>();
        playfabGroup.AcceptGroupApplication(groupID, playerEntityKey, gameObject);
    }

    public void MsgBoxNoButton_clicked()
    {
        playfabGroup = FindObjectOfType<PlayfabGroupLib>();
        playfabGroup.RemoveGroupApplication(groupID, playerEntityKey, gameObject);
    }

    public void OnRemoveGroupApplication()
    {
        SendMessageUpwards("RefreshData");
    }

    public void OnAcceptApplication(EmptyResult result)
    {
        // Acceptance raises the cached member count by one and pushes the new total through
        // UnitWWWLib before the refresh rebuilds the lists.
        FindObjectOfType<PanelMyUnitManager>().mygroupMemberCount += 1;
        FindObjectOfType<UnitWWWLib>().UnitMemberCountUpdate(groupID, FindObjectOfType<PanelMyUnitManager>().mygroupMemberCount);
        SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.green);
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, playerName + "'s application is now accepted.");
        SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
        SendMessageUpwards("RefreshData");
    }

    // ############ MEMBER MANAGE ############

    public void editButton_Click()
    {
        // roleId is not copied, because the edit panel reads the current role itself in OnEnable,
        // which runs when it is activated after these fields are set.
        panelPlayerEdit.playerName = playerName;
        panelPlayerEdit.playerEntityKey = playerEntityKey;
        panelPlayerEdit.playerPlayFabID = playerPlayFabID;
        panelPlayerEdit.groupID = groupID;
        panelPlayerEdit.gameObject.SetActive(true);
    }
}
