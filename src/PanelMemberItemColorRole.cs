/*
 * Colours a member row by role when enabled: it reads roleId from the PanelMemberItem on the same
 * object and tints its Image red for admins, yellow for officers, green for members and white for
 * anything else, such as a pending row's empty role.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMemberItemColorRole : MonoBehaviour
{
    /// <summary>
    /// Static, so every row shares one palette and a change applies to rows enabled afterwards.
    /// </summary>
    public static Color roleAdmins = Color.red;
    public static Color roleOfficers = Color.yellow;
    public static Color roleMembers = Color.green;

    public string myRole;

    void OnEnable()
    {
        Color itemColor = Color.white;

        // roleId must already be set when this runs, so the row has to be filled before it is
        // enabled.
        myRole = GetComponent<PanelMemberItem>().roleId;

        switch (myRole)
        {
            case "admins":
                itemColor = roleAdmins;
                break;
            case "members":
                itemColor = roleMembers;
                break;
            case "officers":
                itemColor = roleOfficers;
                break;
            default:
                break;
        }
        GetComponent<Image>().color = itemColor;
    }
}
