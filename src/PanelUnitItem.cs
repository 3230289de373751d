/*
 * Represents one row of the unit list. PanelUnitManager._UnitList fills its group fields before
 * activating it. Selecting the row fetches the unit's text record from the unit server and its
 * role-grouped members from PlayFab. The member list then updates the stored member count and
 * triggers a membership query. The reply decides whether the Apply button is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.EntityModels;
using PlayFab.ClientModels;


public class PanelUnitItem : MonoBehaviour {
    public Text txtRank;
    public Text txtName;
    public Text txtTag;

    public string groupID;
    public string groupName;
    public string groupTag;
    public string groupMotto;
    public string groupDesc;
    public int groupScore;
    public int groupMemberCount;
    public int groupMemberMax;
    public int groupRank;

    public Text unitName;
    public Text unitTag;
    public Text unitMotto;
    public Text unitDesc;
    public Text unitScore;

    public string playerName;
    public string playerPlayFabID;
    public PlayFab.EntityModels.EntityKey playerEntityKey;

    public Transform memberContentPanel;
    public GameObject memberItem_prefab;


    public GameObject panelUnitDetail;
    public Button buttonApply;

    /// <summary>
    /// Static, so the 0.5 s click throttle is shared by every row in the list, not kept per row.
    /// </summary>
    public static float prev_time = 0;

    /// <summary>
    /// The row must be activated after its fields are set, as _UnitList does with SetActive(true).
    /// The detail texts are blanked until GetUnitDetailInfo fills them.
    /// </summary>
    void OnEnable()
    {
        txtName.text = groupName;
        // Shows the member count in brackets, for example "(7)", in the tag slot.
        txtTag.text = "("+groupMemberCount.ToString()+")";
        // The rank is the list position plus the page offset, so the first row of the second page
        // shows "#26".
        txtRank.text = "#"+groupRank.ToString();
        unitName.text = string.Empty;
        unitTag.text = string.Empty;
        unitMotto.text = string.Empty;
        unitDesc.text = string.Empty;
        unitScore.text = string.Empty;
        buttonApply.gameObject.SetActive(false);
    }

	public void detailButton_Click()
    {
        if (buttonApply)
        {
            // The Apply button stays hidden until OnListMembership decides it may be shown.
            buttonApply.gameObject.SetActive(false);
        }
        
        // Acts only when the toggle turns on, so deselecting a row does nothing.
        if (GetComponent<Toggle>().isOn == false)
        {
            return;
        }

        // A click at 10.3 s after one at 10.0 s is ignored, because 0.3 is less than 0.5.
        if (Time.time - prev_time < 0.5f)
        {
            return;
        }
        prev_time = Time.time;

        panelUnitDetail.SetActive(true);
        // Reaches GetUnitDetailInfo on this object and any child that has the method.
        BroadcastMessage("GetUnitDetailInfo");
        FindObjectOfType<PlayfabGroupLib>().ListGroupMembers(groupID, gameObject);
        FindObjectOfType<PanelUnitManager>().SelectGroup(groupID);
        BroadcastMessage("UIImageSelectColor_Select");
	}


    /// <summary>
    /// Polls the request each frame until it finishes. The reply is split on ';', taking the tag at
    /// index 1, name at 2, motto at 3, description at 4 and score at 6; indexes 0 and 5 are not
    /// read.
    /// </summary>
    public IEnumerator GetUnitDetailInfo()
    {

        UnitWWWLib unitWWWLib = FindObjectOfType<UnitWWWLib>();
        WWW www = unitWWWLib.UnitGet(groupID);
        while (!www.isDone)
        {
            yield return null;
        }
     
        if (www.error != null)
        {
            Debug.Log(www.error);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, www.error);
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            
        }
        else
        {
            if (www.text == string.Empty || www.text == null)
            {
                // An empty reply leaves the detail texts blank as OnEnable set them.
                yield break;
            }
            
            Debug.Log(www.text);
            string[] txtArray = www.text.Split(';');
            groupTag = txtArray[1];
            groupName = txtArray[2];
            groupMotto = txtArray[3];
            groupDesc = txtArray[4];
            groupScore = int.Parse(txtArray[6]);
            unitName.text = groupName;
            unitTag.text = "[ " + groupTag + " ]";
            unitMotto.text = "- " + groupMotto + " -";
            unitDesc.text = groupDesc;
            unitScore.text = groupScore.ToString();
        }
    }

    void OnListGroupMembers(ListGroupMembersResponse result) {

        if (memberContentPanel)
        {
            for (int i = 0; i < memberContentPanel.childCount; i++)
            {
                // Destroy takes effect at the end of the frame, so childCount stays fixed and this
                // loop reaches every old row.
                Destroy(memberContentPanel.GetChild(i).gameObject);
            }
        }

		// Members of all roles are counted, but profile rows are requested only for the first
		// groupMemberMax of them. For example, with a maximum of 20 and 23 members, 23 are counted
		// and 20 rows are requested.
		int member_count 	 = 0;

        foreach (EntityMemberRole role in result.Members)
        {
            foreach (EntityWithLineage member in role.Members)
            {
                member_count++;
                if (memberContentPanel && member_count <= groupMemberMax)
                {
                    GetPlayerProfile(member.Lineage["master_player_account"].Id, role.RoleName, role.RoleId);
                    
                }

            }
        }

		// The live member count replaces the one from the list and is pushed to the unit server.
		// OnListMembership then reads it.
		groupMemberCount = member_count;

        UnitWWWLib unitWWWLib = FindObjectOfType<UnitWWWLib>();
        unitWWWLib.UnitMemberCountUpdate(groupID, member_count);

        // The reply arrives in OnListMembership below.
        FindObjectOfType<PlayfabGroupLib>().ListMembership(null, gameObject);
    }

    /// <summary>
    /// Apply is shown only when the player has no group and the unit has room. For example, 19 of
    /// 20 members shows it and 20 of 20 hides it.
    /// </summary>
    void OnListMembership(ListMembershipResponse result)
    {
        if (buttonApply)
        {
            if (result.Groups.Count > 0)
            {
                buttonApply.gameObject.SetActive(false);
            } else
            {
                if (groupMemberCount < groupMemberMax)
                {
                    buttonApply.gameObject.SetActive(true);
                }
                else
                {
                    buttonApply.gameObject.SetActive(false);
                }

            }
        }
    }
    /// <summary>
    /// Each profile request is asynchronous, so rows appear in reply order, which need not match
    /// role order.
    /// </summary>
    void GetPlayerProfile(string playFabId, string RoleName, string RoleId)
    {
        GetPlayerProfileRequest request = new GetPlayerProfileRequest
        {
            PlayFabId = playFabId,
            ProfileConstraints = new PlayerProfileViewConstraints()
            {
                ShowDisplayName = true,
            }
        };
        PlayFabClientAPI.GetPlayerProfile(request,
            result =>
            {
                GameObject item_object =  Instantiate(memberItem_prefab, memberContentPanel);
                // Display names longer than 25 characters are cut to 25 for the row text, while
                // playerName keeps the full name.
                item_object.GetComponent<PanelMemberItem>().txtName.text = result.PlayerProfile.DisplayName.Substring(0,Mathf.Min(result.PlayerProfile.DisplayName.Length,25));
                item_object.GetComponent<PanelMemberItem>().txtRole.text = "[" + RoleName + "]";
                item_object.GetComponent<PanelMemberItem>().playerName = result.PlayerProfile.DisplayName;
                item_object.GetComponent<PanelMemberItem>().roleId = RoleId;
                item_object.GetComponent<PanelMemberItem>().roleName = RoleName;
                item_object.SetActive(true);
             },
            error => Debug.LogError(error.GenerateErrorReport()));

    }
}
