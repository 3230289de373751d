/*
 * Runs the leave-unit flow behind a button. A click asks for confirmation in a red yes/no box. A
 * confirmed yes requests the group's member list. The reply decides between deleting the whole
 * group or removing only the player, based on the admin count and the panel's role. After a
 * removal the member count is lowered and the unit list refreshed, and disabling reloads
 * membership.
 */
using UnityEngine;
using PlayFab.EntityModels;
using System;

public class ButtonLeaveUnitController : MonoBehaviour
{
    //PlayFab display
    public PanelMyUnitManager panelMyUnit;

    /// <summary>
    /// Clears the pending flag each time the component is enabled, so a member list requested
    /// before it was disabled is not acted on.
    /// </summary>
    public void OnEnable()
    {
        myRequest = false;
    }

    public void LeaveUnitButton_click()
    {
        // Nothing is asked when the panel holds no group id.
        if (panelMyUnit.myGroupID != string.Empty)
        {
            //confirm boxes
            string tmpText = "Do you want to leave this UNIT?\n" + panelMyUnit.myGroupName.ToUpper();
            if (MilitaryUnitManager.myUnitRoleId == "admins")
            {
                tmpText += "\n This UNIT will be dissolved after you leave.";
            }
            // The three messages set the colour, set the text, and open a yes/no box, passing this
            // object as the target for the box's reply.
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, tmpText);
            SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, this.gameObject);
        }
    }

    /// <summary>
    /// True only between a confirmed click and the member list arriving; replies that come while it
    /// is false are ignored.
    /// </summary>
    bool myRequest = false;

    public void MsgBoxYesButton_clicked()
    {
        myRequest = true;
        FindObjectOfType<PlayfabGroupLib>().ListGroupMembers(panelMyUnit.myGroupID, this.gameObject);
    }

    private void OnListGroupMembers(ListGroupMembersResponse result)
    {
        if (myRequest == false)
            return;
        myRequest = false;

        
        // Counts admins in the reply. For roles admins, members, members the count is 1, so an
        // admin leaving deletes the group on both services rather than leaving it without an
        // admin.
        int totalAdmin = 0;
        foreach(var member in result.Members)
        {
            if(member.RoleId == "admins")
            {
                totalAdmin++;
            }
        }

        if (totalAdmin <= 1 && panelMyUnit.myRoleId == "admins")
        {
            FindObjectOfType<PlayfabGroupLib>().DeleteGroup(panelMyUnit.myGroupID);
            FindObjectOfType<UnitWWWLib>().UnitDelete(panelMyUnit.myGroupID);
            PanelUnitManager unitList = FindObjectOfType<PanelUnitManager>();
            if (unitList)
            {
                unitList.BroadcastMessage("_UnitList", 2.0f);
            }
            panelMyUnit.gameObject.SetActive(false);
        }
        else
        {
            // Otherwise only the player's own title account is removed, with this object given to
            // receive the reply.
            FindObjectOfType<PlayfabGroupLib>().RemoveMember(panelMyUnit.myGroupID,
                                                        PlayfabGroupLib.EntityKeyMaker(PlayfabLogin.playerEntityKey.Id, PlayFab.EntityModels.EntityTypes.title_player_account), this.gameObject);
        }


    }

    public void OnRemoveMember()
    {
        // Clears the static unit data and lowers the panel's cached member count before sending
        // it, so the stored count drops by one.
        MilitaryUnitManager.ResetUnitData();
        FindObjectOfType<PanelMyUnitManager>().mygroupMemberCount--;
        FindObjectOfType<UnitWWWLib>().UnitMemberCountUpdate(panelMyUnit.myGroupID, FindObjectOfType<PanelMyUnitManager>().mygroupMemberCount);
        panelMyUnit.gameObject.SetActive(false);
        SendMessageUpwards("_UnitList", 2.0f);
    }

    /// <summary>
    /// Whenever this component is disabled, membership is fetched again so the unit data and button
    /// reflect the change.
    /// </summary>
    void OnDisable()
    {
        FindObjectOfType<MilitaryUnitManager>().LoadMyUnit();
    }
}
