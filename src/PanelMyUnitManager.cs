/*
 * Runs the unit screen for the local player. Enabling it, or a throttled refresh, calls
 * RefreshData, which starts a chain of requests that each hand this gameObject back to the next
 * On... handler. The membership reply gives the unit and the player's role, and GetGroupInfo then
 * loads the unit record from UnitWWWLib. That triggers ListGroupMembers, whose handler counts
 * members, builds rows and asks for pending applications. Each row is made by GetPlayerProfile
 * once the display name arrives, and the public unit and role fields are read by the edit, report
 * and notice panels.
 */
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.EntityModels;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class PanelMyUnitManager : MonoBehaviour
{    
    /// <summary>
    /// Game time of the last accepted manual refresh; starts at 0.
    /// </summary>
    private float prevTime;
    public string myGroupID = string.Empty;
    public string myGroupName = string.Empty;
    public string myGroupTag = string.Empty;
    public string mygroupEmail = string.Empty;
    public string mygroupMotto = string.Empty;
    public string mygroupDesc = string.Empty;
    public string mygroupNotice = string.Empty;
    public int mygroupScore = 0;
    /// <summary>
    /// Set by OnListGroupMembers and GetGroupInfo, and moved by one by the member panels after
    /// removals and acceptances.
    /// </summary>
    public int mygroupMemberCount = 0;
    /// <summary>
    /// Cap on shown member rows, read from the unit record in GetGroupInfo; while it is 0, no
    /// member rows are built.
    /// </summary>
    public int mygroupMemberMax = 0;
    public int mygroupOfficerCount = 0;
    public string mygroupWebLink = string.Empty;

    public string myRoleName = string.Empty;
    public string myRoleId = string.Empty;

    public Text txtUnitName;
    public Text txtUnitScore;
    public InputField inpWeblink;
    public InputField inpNotice;
    public Transform memberContentPanel;
    public GameObject memberItem_prefab;
    public Transform memberPendingContentPanel;
    public GameObject memberPendingItem_prefab;

    public Button btnEditProfile;
    public Button btnEditNotice;
    public GameObject panelPending;

    void Awake()
    {
        // Role-dependent controls stay hidden until OnListMembership knows the player's role.
        btnEditProfile.gameObject.SetActive(false);
        btnEditNotice.gameObject.SetActive(false);
        panelPending.SetActive(false);
    }

    void OnEnable()
    {
        RefreshData();
    }

    public void DeleteGroupButton_Click()
    {
        // Nothing is sent until a membership reply has filled myGroupID.
        if (myGroupID != string.Empty)
        {
            FindObjectOfType<PlayfabGroupLib>().DeleteGroup(myGroupID);
        }
    }

    public void RefreshButton_Click()
    {
        // Manual refreshes are limited to one per five seconds of game time. Because prevTime
        // starts at 0, a click at 3 seconds is ignored (3 − 0 is not over 5) and one at 6 seconds
        // goes through.
        if (Time.time - prevTime > 5.0f)
        {
            prevTime = Time.time;
            RefreshData();
        }
        
    }

    public void RefreshData()
    {
        // Unit data held by MilitaryUnitManager is reset first and filled again in
        // OnListMembership from the new reply.
        MilitaryUnitManager.ResetUnitData();
        FindObjectOfType<PlayfabGroupLib>().ListMembership(PlayfabGroupLib.EntityKeyMaker(PlayfabLogin.playerEntityKey.Id, EntityTypes.title_player_account), this.gameObject);
    }

    void OnListMembership(ListMembershipResponse result)
    {
        if (result.Groups.Count > 0)
        {
            // Get pending list, apply only to 1st group [result.Groups[0]]
            FindObjectOfType<PlayfabGroupLib>().ListMembershipOpportunities(PlayfabGroupLib.EntityKeyMaker(PlayfabLogin.playerEntityKey.Id, EntityTypes.title_player_account), this.gameObject);

            // If player belongs to more than 1 group, delete the rest.
            if (result.Groups.Count > 1)
            {
                // Only the first group is kept; the player's membership in every further group is
                // removed, and those replies reach the empty OnRemoveMember.
                for (int g = 1; g < result.Groups.Count; g++)
                {
                    FindObjectOfType<PlayfabGroupLib>().RemoveMember(result.Groups[g].Group.Id,
                    PlayfabGroupLib.EntityKeyMaker(PlayfabLogin.playerEntityKey.Id, EntityTypes.title_player_account), this.gameObject);
                }
            }

            // Delete exising members before renewing list of members.
            for (int i = 0; i < memberContentPanel.childCount; i++)
            {
                // Destroy takes effect at the end of the frame, so childCount stays the same
                // during the loop and every child is reached by index.
                Destroy(memberContentPanel.GetChild(i).gameObject);
            }
            
            GroupWithRoles group = result.Groups[0];
                        
            myGroupID = group.Group.Id;
            myGroupName = group.GroupName;
            // The player's role is the first role listed for the first group.
            myRoleName = group.Roles[0].RoleName;
            myRoleId = group.Roles[0].RoleId;

            // Mirrored into MilitaryUnitManager's static fields; myUnitTag is given the group name
            // here.
            MilitaryUnitManager.myUnitRoleId = myRoleId;
            MilitaryUnitManager.myUnitRoleName = myRoleName;
            MilitaryUnitManager.myUnitID = myGroupID;
            MilitaryUnitManager.myUnitTag = myGroupName;

            // Admins get profile edit, notice edit and the pending panel, officers the notice edit
            // and pending panel, members none; an unknown role leaves the controls as they were.
            switch (myRoleId)
            {
                case "admins":
                    btnEditProfile.gameObject.SetActive(true);
                    btnEditNotice.gameObject.SetActive(true);
                    panelPending.SetActive(true);
                    break;
                case "officers":
                    btnEditProfile.gameObject.SetActive(false);
                    btnEditNotice.gameObject.SetActive(true);
                    panelPending.SetActive(true);
                    break;
                case "members":
                    btnEditProfile.gameObject.SetActive(false);
                    btnEditNotice.gameObject.SetActive(false);
                    panelPending.SetActive(false);
                    break;
                default:
                    break;
            }

            // Objects below this one receive the unit id as chat channel first, then the call to
            // start chat.
            BroadcastMessage("SetChatChannel", myGroupID);
            BroadcastMessage("StartChat");

            // GetGroupInfo is started with no delay and continues the chain toward the member
            // list.
            BroadcastMessage("GetGroupInfo", 0f, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            Debug.Log("No group");
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You are not member of an UNIT.\nApply to JOIN or CREATE a new UNIT.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            // With no group, the player sees a message box and the screen closes itself.
            gameObject.SetActive(false);
        }
    }

    void OnListMembershipOpportunities(ListMembershipOpportunitiesResponse result)
    {
        // Runs only for a player already in a unit, and withdraws each of their own outstanding
        // applications to any group.
        foreach (GroupApplication app in result.Applications)
        {
            FindObjectOfType<PlayfabGroupLib>().RemoveGroupApplication(app.Group.Id,
                    PlayfabGroupLib.EntityKeyMaker(PlayfabLogin.playerEntityKey.Id, EntityTypes.title_player_account), this.gameObject);
        }
    }

    void OnRemoveGroupApplication()
    {
        
    }

    // a membership of a further unit removed (OnListMembership)
    void OnRemoveMember()
    {
    }

    void OnListGroupMembers(ListGroupMembersResponse result)
    {        
        // These locals shadow the fields so counting starts from zero; the totals are written back
        // after the loops.
        int mygroupMemberCount = 0;
        int mygroupOfficerCount = 0;
        
        for (int i = 0; i < memberContentPanel.childCount; i++)
        {
            Destroy(memberContentPanel.GetChild(i).gameObject);
        }

        // Get roles (admins or officers or members)
        for (int r = 0; r < result.Members.Count; r++)
        {            
            EntityMemberRole role = result.Members[r];

            // Get members in the groups
            for (int m=0; m < result.Members[r].Members.Count; m++)
            {
                if (role.RoleId == "officers") mygroupOfficerCount++;

                // Every member is counted, but rows are made only for the first mygroupMemberMax.
                // Example: with a maximum of 30 and 35 members, the count ends at 35 and 30 rows
                // are requested.
                mygroupMemberCount++;  // count total members in unit

                if (mygroupMemberCount <= mygroupMemberMax)
                {
                    EntityWithLineage member = role.Members[m];

                    // The title player id becomes the row's entity key, while the
                    // master_player_account lineage id is the PlayFab id the profile lookup needs;
                    // the role name is shown in brackets.
                    GetPlayerProfile(member.Key.Id, 
                                    member.Lineage["master_player_account"].Id, 
                                    role.RoleId,
                                    "[" + role.RoleName + "] ", 
                                    memberItem_prefab, 
                                    memberContentPanel);
                }
                
            }
        }

        this.mygroupMemberCount = mygroupMemberCount;
        this.mygroupOfficerCount = mygroupOfficerCount;

        // The recounted total replaces the member count on the unit record, then pending
        // applications are requested for the same group.
        FindObjectOfType<UnitWWWLib>().UnitMemberCountUpdate(myGroupID, mygroupMemberCount);
        FindObjectOfType<PlayfabGroupLib>().ListGroupApplications(myGroupID, this.gameObject);
    }

    void OnListGroupApplications(ListGroupApplicationsResponse result)
    {
        for (int i = 0; i < memberPendingContentPanel.childCount; i++)
        {
            Destroy(memberPendingContentPanel.GetChild(i).gameObject);
        }
        int numOfApplication = 0;
        foreach (GroupApplication app in result.Applications)
        {
            numOfApplication++;
            // At most 25 pending applications are shown; the 26th ends the loop.
            if (numOfApplication > 25) break;
            // Pending rows get an empty role id and name, so they show no role label and
            // PanelMemberItemColorRole leaves them white.
            GetPlayerProfile(app.Entity.Key.Id,
                                app.Entity.Lineage["master_player_account"].Id,
                                string.Empty,
                                string.Empty,
                                memberPendingItem_prefab,
                                memberPendingContentPanel);
        }
    }

    void GetPlayerProfile(string player_titleID, string player_PlayFabId, string roleId, string roleName, GameObject item_prefab, Transform contentTransform)
    {
        GetPlayerProfileRequest request = new GetPlayerProfileRequest { PlayFabId = player_PlayFabId, ProfileConstraints = new PlayerProfileViewConstraints() { ShowDisplayName = true } };
        PlayFabClientAPI.GetPlayerProfile(
                 request,
                 (result) =>
                 {
                     // Rows are added as each profile reply arrives, so their order follows the
                     // replies rather than the member list.
                     GameObject newObject = Instantiate(item_prefab, contentTransform);
                     // The label shows at most 25 characters of the display name, while playerName
                     // keeps the full name for message boxes.
                     newObject.GetComponent<PanelMemberItem>().txtName.text = result.PlayerProfile.DisplayName.Substring(0, Mathf.Min(result.PlayerProfile.DisplayName.Length, 25));
                     newObject.GetComponent<PanelMemberItem>().txtRole.text = roleName;
                     newObject.GetComponent<PanelMemberItem>().groupID = myGroupID;

                     // For colotizing role
                     newObject.GetComponent<PanelMemberItem>().roleId = roleId;
                     newObject.GetComponent<PanelMemberItem>().roleName = roleName;

                     newObject.GetComponent<PanelMemberItem>().playerEntityKey = PlayfabGroupLib.EntityKeyMaker(player_titleID, EntityTypes.title_player_account);
                     newObject.GetComponent<PanelMemberItem>().playerName = result.PlayerProfile.DisplayName;
                     
                     // Activation comes last, so when the prefab is stored inactive, the row
                     // scripts' OnEnable sees the fields already set.
                     newObject.SetActive(true);
                 },
                 (error) =>
                 {
                     // A failed lookup is only logged, and that member gets no row.
                     Debug.LogError(error.GenerateErrorReport());
                 });
    }

    IEnumerator GetGroupInfo(float delay)
    {
        // The membership handler passes a delay of 0 and the notice editor passes 2 seconds after
        // sending its update.
        yield return new WaitForSeconds(delay);

        WWW www = FindObjectOfType<UnitWWWLib>().UnitGet(myGroupID);

        // Wait until done
        while (!www.isDone)
            yield return null;

        // Check for errors
        if (www.error != null)
        {
            // On a request error, the record fields keep their old values and the member list is
            // not requested.
            Debug.Log(www.error);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, www.error);
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
        }
        else
        {
            // An empty reply stops here, so the fields stay as they were and ListGroupMembers is
            // not requested.
            if (www.text == string.Empty || www.text == null) yield break;
            
            // The record is one ';'-separated line. Fields 1 to 9 and 11 are read, 0 and 10 are
            // not, and 6, 8 and 9 must parse as integers or int.Parse throws and ends the
            // coroutine.
            string[] str2 = www.text.Split(new char[] { ';' });

            myGroupTag = str2[1];
            myGroupName = str2[2];
            mygroupMotto = str2[3];
            mygroupDesc = str2[4];
            mygroupNotice = str2[5];
            mygroupScore = int.Parse(str2[6]);
            mygroupEmail = str2[7];
            mygroupMemberCount = int.Parse(str2[8]);
            mygroupMemberMax = int.Parse(str2[9]);
            mygroupWebLink = str2[11];

            // the member list is shown up to mygroupMemberMax, so it is asked for once that is known
            FindObjectOfType<PlayfabGroupLib>().ListGroupMembers(myGroupID, this.gameObject);

            inpNotice.text = mygroupNotice;
            // The unit name label is cut to 20 characters.
            txtUnitName.text = myGroupName.Substring(0, Mathf.Min(myGroupName.Length, 20));
            txtUnitScore.text = "Total Score: " + mygroupScore.ToString();

            // The web link field is shown only when the record has a non-empty link.
            inpWeblink.gameObject.SetActive(false);
            if (mygroupWebLink != null && mygroupWebLink != string.Empty)
            {
                inpWeblink.text = mygroupWebLink;
                inpWeblink.gameObject.SetActive(true);
            }
        }
    }
}
