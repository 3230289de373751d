/*
 * Tracks which unit the logged-in player belongs to and shows or hides the main panel's unit
 * button. Update waits for a login entity key, then requests the player's group membership once.
 * The reply fills static fields that other classes read. On a newly joined unit, non-admins see a
 * congratulation box, and the unit id is cached in PlayerPrefs.
 */
using UnityEngine;
using PlayFab.EntityModels;


//updates mainpanel buttons to get unit data
public class MilitaryUnitManager : MonoBehaviour
{

    /// <summary>
    /// Shared statics hold the player's current unit; ResetUnitData empties them.
    /// </summary>
    public static string myUnitID = string.Empty;
    public static string myUnitTag = string.Empty;
    public static string myUnitRoleId = string.Empty;
    public static string myUnitRoleName = string.Empty;

    public GameObject btnMyUnit;

    /// <summary>
    /// Set true to have Update fetch membership once the login has an entity key.
    /// </summary>
    public bool _loadMyUnit = true;

    void Awake()
    {
        btnMyUnit.SetActive(false);
    }

    void Start()
    {
        ResetUnitData();
    }

    public static void ResetUnitData()
    {
        myUnitID = string.Empty;
        myUnitTag = string.Empty;
        myUnitRoleName = string.Empty;
        myUnitRoleId = string.Empty;
    }
    void Update()
    {
        // Polls each frame; the flag is cleared before the call so the request is sent once per
        // setting.
        if (_loadMyUnit == true)
        {
            if (PlayfabLogin.playerEntityKey != null)
            {
                _loadMyUnit = false;
                LoadMyUnit();
            }
        }
    }

    public void LoadMyUnit()
    {
        FindObjectOfType<PlayfabGroupLib>().ListMembership(
                    PlayfabGroupLib.EntityKeyMaker(PlayfabLogin.playerEntityKey.Id, PlayFab.EntityModels.EntityTypes.title_player_account), this.gameObject);
    }

    private void OnListMembership(ListMembershipResponse result)
    {
        ResetUnitData();
        // Only the first group and its first role are used.
        if (result.Groups.Count > 0)
        {
            GroupWithRoles groupData = result.Groups[0];
            myUnitID = groupData.Group.Id;
            myUnitTag = groupData.GroupName;
            myUnitRoleName = groupData.Roles[0].RoleName;
            myUnitRoleId = groupData.Roles[0].RoleId;

            //cache last group that you joined whithin this device
            string cachedUnit = PlayerPrefs.GetString("myUnitID");
            if (cachedUnit == null || cachedUnit != myUnitID )
            {
                // Admins get no message, and the cache is written only alongside the message, so
                // it appears once per unit on this device.
                if(myUnitRoleId != "admins")
                {
                    SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.green);
                    SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Congratulations! You are now member of\n" + myUnitTag.ToUpper());
                    SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
                    PlayerPrefs.SetString("myUnitID", myUnitID);
                }
            }
              

            btnMyUnit.SetActive(true);
        }
        else
        {
            btnMyUnit.SetActive(false);
            Debug.Log("No group");
        }
    }
}
