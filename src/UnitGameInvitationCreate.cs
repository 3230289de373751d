/*
 * Advertises the current Photon room to unit members by posting an invitation to the unit server
 * every 15 seconds, up to 20 times. Each post reads the room, terrain, mode and side counts. The
 * invitation is removed when the player's side reaches half the room or the counter runs out.
 * InitInvitation starts the repeat, either 15 s after Start or from the button, and SendInvite
 * stops it.
 */
using System.Collections;
using UnityEngine;
using ExitGames.Client.Photon;

public class UnitGameInvitationCreate : MonoBehaviour
{

    /// <summary>
    /// These fields hold the values of the last invitation built by SendInvite.
    /// </summary>
    [System.NonSerialized]
    public string room_id;
    [System.NonSerialized]
    public string terrainName;
    [System.NonSerialized]
    public string creatorName;
    [System.NonSerialized]
    public string gameVersion;
    [System.NonSerialized]
    public int gameMode;

    [System.NonSerialized]
    public string connectionString;

    private MissionLoader terrainMissionLoader;

    [HideInInspector]
    public int invite_counter = 0;

    void Start()
    {
        terrainMissionLoader = GetComponent<MissionLoader>();
        if (RoomSelectPanelController.isInviteMember)
        {
            // Starts automatically only when RoomSelectPanelController.isInviteMember is set.
            Invoke("InitInvitation", 15f);
        }
       
    }

    public void InviteMembersButton_clicked()
    {
        InitInvitation();
    }

    void InitInvitation()
    {
        // Prevents a second repeat from stacking, so pressing the button while invites are running
        // does not reset the counter.
        if (IsInvoking("SendInvite") == false)
        {
            // 20 sends, the first immediately and then every 15 s, cover about 285 seconds.
            invite_counter = 20;
            InvokeRepeating("SendInvite", 0f, 15f);
        }
    }

    void SendInvite()
    {
        if (PhotonNetwork.room != null && invite_counter > 0)
        {
            invite_counter--;

            room_id = PhotonNetwork.room.Name;
            terrainName = terrainMissionLoader.terrainName;
            creatorName = PhotonNetwork.playerName;
            gameVersion = Global.shortGameVersion()+"_"+MilitaryUnitManager.myUnitID;
            connectionString = Global.TerrainPrefabName+"@"+Global.SelectedMissionPrefabName;
            // Hard maps to 1 and Realistic to 2. Any other mode keeps the previous value, which
            // starts at 0.
            if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Hard)
            {
                gameMode = 1;
            }
            if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
            {
                gameMode = 2;
            }

            UpdateUnitGameInvitationDatabase();
        }
        else
        {
            // With no room there is nothing to remove, and the repeat is only cancelled.
            if (PhotonNetwork.room != null)
            {
                UnitGameInviteRemove(PhotonNetwork.room.Name);
            }
            CancelInvoke("SendInvite");
        }
    }

    void UpdateUnitGameInvitationDatabase()
    {
        int invite_side = Global.playerSide;
        ExitGames.Client.Photon.Hashtable ht = PhotonNetwork.room.CustomProperties;
        // The room's custom properties hold a player count per side, keyed by the side number as a
        // string.
        int invite_side_count = (int)ht[invite_side.ToString()];
        // The half is computed in floating point. With MaxPlayers 15 the limit is 7.5, so 8
        // players on the side ends the invitation. Setting the counter to 0 makes the next tick
        // cancel the repeat.
        if (invite_side_count >= (PhotonNetwork.room.MaxPlayers / 2f))
        {
            UnitGameInviteRemove(PhotonNetwork.room.Name);
            invite_counter = 0;
        } else
        {
            string txtInviteSide = string.Empty;
            RoomStats roomStats = FindObjectOfType<RoomStats>();
            // Produces text such as " (3 Allies vs 2 Axis)", which is appended to the creator name
            // cut to 8 characters.
            txtInviteSide = " (" + roomStats.side_1_count.ToString() + " Allies vs " + roomStats.side_2_count.ToString() + " Axis)";
            
            UnitGameInviteCreate(room_id, terrainName, creatorName.Substring(0,Mathf.Min(8,creatorName.Length)) + txtInviteSide , gameVersion+"_"+GlobalGamePlayRegionController.selected_region_code.ToString(), gameMode, connectionString, PhotonNetwork.room.PlayerCount,invite_side);
        }
    }

    public WWW UnitGameInviteCreate(string roomid, string terrain, string creator, string version, int mode, string connection, int playerCount, int playerSide)
    {
        // The whole assembled URL is escaped at once, so reserved characters such as '&', '=' and
        // '?' inside values are left as they are.
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "UnitGameInvitation/Create.php" + "?roomid=" + roomid + "&terrain=" + terrain + "&creator=" + creator + "&version=" + version + "&mode=" + mode.ToString() + "&connection=" + connection + "&playercount=" + playerCount.ToString()+"&inviteSide="+playerSide.ToString());
        return new WWW(url);
    }

    public WWW UnitGameInviteRemove(string roomid)
    {
        string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "UnitGameInvitation/Remove.php"+"?roomid="+roomid);
        return new WWW(url);
    }


}
