/*
 * Creates a new military unit after validating the form, the player's standing and the unit count,
 * and charges gold that grows with the number of existing units. SaveButtonClick runs the local
 * checks and stores the price in unit_create_cost. MsgBoxYesButton_clicked checks gold and asks
 * PlayfabGroupLib for the player's memberships. OnListMembership creates the PlayFab group only
 * when that list is empty. OnCreateGroupSuccess then records the unit on the unit server, sets up
 * roles, deducts the gold and switches to the player's own unit panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.EntityModels;

public class PanelUnitCreate : MonoBehaviour
{
    public PlayfabGroupLib playfabGroup;
    public InputField inpName;
    public InputField inpTag;
    public InputField inpEmail;
    public InputField inpMotto;
    public InputField inpDescription;

    public GameObject unclickablePanel;

    public PanelUnitManager unitManager;
    public PanelMyUnitManager myUnitManager;

    /// <summary>
    /// Static, so every instance and other classes share it, and PanelUnitManager._UnitList uses
    /// maximum_unit_allow as the size of its unit-count request.
    /// </summary>
    public static int minimum_victory_require = 10;
    public static int maximum_unit_allow = 1000;

    /// <summary>
    /// Set by SaveButtonClick and read later by MsgBoxYesButton_clicked and OnCreateGroupSuccess,
    /// so the price must be computed before either of them runs.
    /// </summary>
    public int unit_create_cost;

    public void OnEnable()
    {
        // Reloads the profile so that the gold and stats read by the checks below are current.
        GlobalPilotProfile._LoadSettings();
    }

    public void SaveButtonClick()
    {
        // totalUnitCount comes from PanelUnitManager._UnitList, whose count request asks for at
        // most maximum_unit_allow units.
        if (unitManager.totalUnitCount >= maximum_unit_allow)
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Sorry, too many units have been created!\nPlease consider join an unit instead of create a new one!");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            return;
        }
        // Counts characters only, so a 5-character name such as "Alpha" or a 3-character tag is
        // rejected.
        if (inpName.text.Length < 8 || inpTag.text.Length < 4)
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unit's NAME must be at least 8 characters.\nUnit's TAG must be at least 4 characters.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            return;
        }
        // '~' and ';' are the record and field separators in the unit server's text replies, which
        // PanelUnitManager and PanelUnitItem split on. Either character in a stored field would
        // shift every later field.
        if (inpName.text.Contains(";") || inpName.text.Contains("~") ||
            inpTag.text.Contains(";") || inpTag.text.Contains("~") ||
            inpMotto.text.Contains(";") || inpMotto.text.Contains("~") ||
            inpDescription.text.Contains(";") || inpDescription.text.Contains("~"))
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Character '~' and ';' are not allowed in unit name, tag, motto and description.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            return;
        }
        // The only test is that the text is not empty and contains an '@'.
        if (inpEmail.text.Length == 0 || inpEmail.text.Contains("@") == false)
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Please provide a valid email address for abusive report.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            return;
        }

        // Refreshes the totals before total_victory_point is read on the next line.
        GlobalPilotProfile.GetTotalStats();
        if (GlobalPilotProfile.total_victory_point < minimum_victory_require)
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You need to have at least 10 total victory points to create a military unit.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
            return;
        }

        // The price is 100 gold per existing unit, capped at 3000. For example, 12 units give
        // 1200, 40 units give 4000 clamped to 3000, and 0 units give 0, which skips the
        // confirmation.
        unit_create_cost = Mathf.Clamp(unitManager.totalUnitCount * 100, 0, 3000);
        if (unit_create_cost > 0)
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Create this military unit will cost you: " + unit_create_cost.ToString() + "G.\nDo you want to continue?");
            // Passes this GameObject to the YES/NO box, while the free path calls
            // MsgBoxYesButton_clicked directly.
            SendMessageUpwards(MessageBoxCaller.MessageBoxYESNO,gameObject);
        }
        else
        {
            MsgBoxYesButton_clicked();
        }

    }
    public void MsgBoxYesButton_clicked()
    {
        // Gold is only checked here and is deducted later, after the group has been created.
        if (GlobalPilotProfile.player_goldMedal_amount >= unit_create_cost)
        {
            playfabGroup.ListMembership(null,gameObject);
        }
        else
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Sorry you don't have enought GOLD to complete this action!\nPlease purchase more GOLD.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOK, gameObject);
        }
    }
    /// <summary>
    /// Handles the membership list requested with this GameObject as receiver. A player who already
    /// belongs to any group cannot create another one.
    /// </summary>
    void OnListMembership(ListMembershipResponse result)
    {
        if (result.Groups.Count <= 0)
        {
            // The tag is used as the PlayFab group name, which is why a GroupNameNotAvailable
            // error is reported as a tag clash.
            playfabGroup.CreateGroup(inpTag.text, null, gameObject);
        }
        else
        {
            SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
            SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You are already member of an UNIT!\nLeave your UNIT first before create a new UNIT.");
            SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);
        }
    }


    /// <summary>
    /// Runs as a coroutine, with each step spaced 0.25 s apart. The role callbacks are empty, so
    /// the steps continue whether or not each role call succeeds.
    /// </summary>
    IEnumerator OnCreateGroupSuccess(CreateGroupResponse result)
    {
        SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.green);
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "Unit create successfully!");
        SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);

        UnitWWWLib unitWWWLib = FindObjectOfType<UnitWWWLib>();
        // Stores the unit on the unit server under the PlayFab group id.
        // PanelUnitItem.GetUnitDetailInfo later reads it back by that id.
        unitWWWLib.UnitCreate(result.Group.Id, inpTag.text, inpName.text, inpMotto.text, inpDescription.text, inpEmail.text);


        yield return new WaitForSeconds(0.25f);

        var request_3 = new CreateGroupRoleRequest
        {
            Group = result.Group,
            RoleId = "officers",
            RoleName = "Officer",
        };
        // Adds an "officers" role, while the next two requests rename the "members" and "admins"
        // roles to Private and Commander.
        PlayFabEntityAPI.CreateRole(request_3,
            throwAway => {
            },
            err => {
            }
        );


        yield return new WaitForSeconds(0.25f);

        var request_2 = new UpdateGroupRoleRequest
        {
            Group = result.Group,
            RoleId = "members",
            RoleName = "Private",
        };

        PlayFabEntityAPI.UpdateRole(request_2,
            throwAway => {
            },
            err => {
            }
        );

        yield return new WaitForSeconds(0.25f);

        var request = new UpdateGroupRoleRequest
        {
            Group = result.Group,
            RoleId = "admins",
            RoleName = "Commander",
        };

        PlayFabEntityAPI.UpdateRole(request,
            throwAway => {
            },
            err => {
            }
        );


        yield return new WaitForSeconds(0.25f);

        // Asks an ancestor's _UnitList handler to reload the list after 2 seconds, giving the new
        // unit time to appear.
        SendMessageUpwards("_UnitList", 2.0f);

        // The cost is subtracted here and written to the settings, then the profile is reread from
        // prefs.
        GlobalPilotProfile.SetGoldAmount(GlobalPilotProfile.player_goldMedal_amount - unit_create_cost);
        GlobalPilotProfile.SaveSettings(false);
        GlobalPilotProfile._ReadDataFromPrefs();

        myUnitManager.gameObject.SetActive(true);
        gameObject.SetActive(false);

    }
    void OnCreateGroupFailed(PlayFabError error)
    {
        Debug.Log(error.GenerateErrorReport());
        Debug.Log(error.Error);
        string err = "Unknown Error: " + error.Error;
        // Only a taken group name gets its own text, and every other code is shown as "Unknown
        // Error" plus the code.
        switch (error.Error)
        {
            case PlayFabErrorCode.GroupNameNotAvailable:
                err = "Your UNIT-TAG is already in use.\nPlease enter a different UNIT-TAG.";
                break;
            default:
                break;
        }

        SendMessageUpwards(MessageBoxCaller.MessageBox_Color, Color.red);
        SendMessageUpwards(MessageBoxCaller.MessageBox_Text, err);
        SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);


    }
}
