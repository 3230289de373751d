/*
 * Edits one member of the local player's unit. When shown, it looks up that member's current role,
 * and from there it can change the role, remove the member or ban them. PanelMemberItem fills its
 * fields before activating it. Each PlayfabGroupLib request is handed this gameObject so the
 * matching On... method here receives the result. Confirmations go through message boxes raised
 * with SendMessageUpwards, whose buttons call back the MsgBox...clicked methods. Finished actions
 * send RefreshData upwards so the unit panel rebuilds its lists, and they close the panel by
 * deactivating it.
 */
using PlayFab;
using PlayFab.EntityModels;
using UnityEngine;
using UnityEngine.UI;

public class PanelMemberEditManager : MonoBehaviour
{
    public Text txtPlayerName;
    public Dropdown dropRole;
    public string playerName;
    public string groupID;
    public string playerPlayFabID;
    public EntityKey playerEntityKey;
    public string originalRoleId;
    public Button btnSave;
    public Button btnPermanentlyBan;

    public GameObject unclickablePanel;

    void OnEnable()
    {
        // Officers get a read-only view with the role dropdown, save and ban hidden; any other
        // role id, including an empty one, shows them.
        if (FindObjectOfType<PanelMyUnitManager>().myRoleId == "officers")
        {
            dropRole.gameObject.SetActive(false);
            btnSave.gameObject.SetActive(false);
            btnPermanentlyBan.gameObject.SetActive(false);
        }
        else 
        {
            dropRole.gameObject.SetActive(true);
            btnSave.gameObject.SetActive(true);
            btnPermanentlyBan.gameObject.SetActive(true);
        }
        
        txtPlayerName.text = playerName;
        
        // Asks for the member's own group memberships to learn their current role; the reply lands
        // in OnListMembership, which sets the dropdown and originalRoleId.
        FindObjectOfType<PlayfabGroupLib>().ListMembership(PlayfabGroupLib.EntityKeyMaker(playerEntityKey.Id, EntityTypes.title_player_account), this.gameObject);
    }

    void OnListMembership(ListMembershipResponse result)
    {
        if (result.Groups.Count > 0)
        {
            GroupWithRoles group = result.Groups[0];
            // Only the first role of the first group is read; it is kept as originalRoleId so
            // SaveButton_Click can pass the old role and spot an unchanged one.
            originalRoleId = group.Roles[0].RoleId;
            switch (group.Roles[0].RoleId)
            {
                case "officers":
                    dropRole.value = 0;
                    break;
                case "members":
                    dropRole.value = 1;
                    break;
                // Dropdown index 0 is officers and 1 is members; any other role, such as admins,
                // leaves the dropdown where it was.
                default:
                    break;
            }
        }
        else
        {
            Debug.Log("No group");
        }
    }

    // ############## ROLE CHANGE ##############

    public void SaveButton_Click()
    {
        string roleTitleId = "members";
        // Dropdown indexes other than 0 and 1 keep the members default.
        switch (dropRole.value)
        {
            case 0:
                roleTitleId = "officers";
                break;
            case 1:
                roleTitleId = "members";
                break;
        }

        float groupMemberCount = FindObjectOfType<PanelMyUnitManager>().mygroupMemberCount;
        float groupOfficerCount = FindObjectOfType<PanelMyUnitManager>().mygroupOfficerCount;
        // A new officer is refused once officers exceed a fifth of all members. Example: 10
        // members and 2 officers gives 2 > 2, false, so the change goes ahead; with 3 officers it
        // is blocked. The check runs whenever officers is selected, even if the member already
        // holds that role.
        if (roleTitleId == "officers" && groupOfficerCount > ((1f/5f) * groupMemberCount))
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unable to appoint new OFFICER at the moment.\nMore members needed in order to increase the number of OFFICER.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            // The edit panel stays open behind the message box, with unclickablePanel switched on.
            unclickablePanel.gameObject.SetActive(true);
            return;
        }

        FindObjectOfType<PlayfabGroupLib>().ChangeMemberRole(groupID, 
                                                                            PlayfabGroupLib.EntityKeyMaker(playerEntityKey.Id, EntityTypes.title_player_account), 
                                                                            roleTitleId, 
                                                                            originalRoleId, 
                                                                            this.gameObject);
        // When the role is unchanged, the panel refreshes and closes here at once instead of
        // waiting for OnChangeMemberRole.
        if (roleTitleId == originalRoleId)
        {
            SendMessageUpwards("RefreshData");
            gameObject.SetActive(false);
        }
    }

    void OnChangeMemberRole()
    {
        SendMessageUpwards("RefreshData");
        gameObject.SetActive(false);
    }

    // ############## REMOVE MEMBER ##############

    public void RemoveMember_Click()
    {
        SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Are you sure to remove " + playerName.ToUpper() + " from this group?");
        // Passing this gameObject lets the YES/NO box call MsgBoxYesButton_clicked or
        // MsgBoxNoButton_clicked here.
        SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO, this.gameObject);
    }
    public void MsgBoxYesButton_clicked()
    {
        FindObjectOfType<PlayfabGroupLib>().RemoveMember(groupID, PlayfabGroupLib.EntityKeyMaker(playerEntityKey.Id, EntityTypes.title_player_account), this.gameObject);
        // RefreshData goes out right after the removal request, before OnRemoveMember has
        // confirmed it; the panel only closes in OnRemoveMember.
        SendMessageUpwards("RefreshData");
    }
    public void MsgBoxNoButton_clicked()
    {
        SendMessageUpwards("RefreshData");
        gameObject.SetActive(false);
    }
    public void OnRemoveMember()
    {
        // The cached member count on PanelMyUnitManager drops by one and the new total is sent
        // through UnitWWWLib, keeping the stored count in step until a full refresh recounts it.
        FindObjectOfType<PanelMyUnitManager>().mygroupMemberCount -= 1;
        FindObjectOfType<UnitWWWLib>().UnitMemberCountUpdate(groupID, FindObjectOfType<PanelMyUnitManager>().mygroupMemberCount);

        gameObject.SetActive(false);
    }

    // ############ PERMANENT BAN ############

    public void BanPlayerPermanently_Click()
    {
        SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Tap OK to permanently ban " + playerName.ToUpper() + " from this group?");
        SendMessageUpwards(MessageBoxCaller.MessageBoxOKCancel, this.gameObject);
    }

    public void MsgBoxOKButton_clicked()
    {
        // Banning is two steps: the block request first, then on success OnBlockGroupEntity
        // removes the membership, which ends in OnRemoveMember.
        FindObjectOfType<PlayfabGroupLib>().BlockGroupEntity(groupID, PlayfabGroupLib.EntityKeyMaker(playerEntityKey.Id, EntityTypes.title_player_account), this.gameObject);   
    }

    void OnBlockGroupEntity()
    {
        FindObjectOfType<PlayfabGroupLib>().RemoveMember(groupID, PlayfabGroupLib.EntityKeyMaker(playerEntityKey.Id, EntityTypes.title_player_account), this.gameObject);
        SendMessageUpwards("RefreshData");
    }

    /// <summary>
    /// When the block fails, no removal is attempted: the member stays, an error box is shown and
    /// the panel closes.
    /// </summary>
    void OnBlockGroupEntityError()
    {
        SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unable to ban " + playerName.ToUpper() + " at the moment.\nPlease try again later.");
        SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
        SendMessageUpwards("RefreshData");
        gameObject.SetActive(false);
    }

    public void MsgBoxCancelButton_clicked()
    {
        SendMessageUpwards("RefreshData");
        gameObject.SetActive(false);
    }
}
