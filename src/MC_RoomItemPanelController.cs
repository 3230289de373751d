using UnityEngine;
using UnityEngine.UI;

public class MC_RoomItemPanelController : MonoBehaviour
{
    // These are runtime data
    public RoomInfo myRoom;

    public Text txtMapName;
    public Text txtDesc;
    public Text txtAuth;

    /// <summary>
    /// Gold and XP prices are looked up by this code, and it also names the joiner aircraft.
    /// </summary>
    public string itemCode; // important this is the unique ID on commander's side, on player side is get from RoomInfo above
    public string playerPrefabName;
    public string playerType;
    public int playerSide;
    public int playerLoadout;
    public int playerEngineID;
    public int playerSkin;

    public int gameDiff;    // 1=normal, 2=Realistic

    //This is the slection buttion. User can only join, not create. Once created you are a commander too
    public void btnJoin()
    {
        // Check for ownership
        if(!AircraftLockUnlock.Is_Item_Purchased(itemCode))
        {
            int pricePoint = AircraftLockUnlock.GetItemPrice_Gold(itemCode);
            int pricePointXP = AircraftLockUnlock.GetItemPrice_XP(itemCode);

            // A locked item with neither price set is still allowed.
            if(pricePoint > 0 || pricePointXP > 0)
            {
                SendMessageUpwards(MessageBoxCaller.MessageBox_Text, "You need to own: "+ AircraftLockUnlock.GetPlayerDisplayName(itemCode) +" to be able to play this mission!");

                SendMessageUpwards(MessageBoxCaller.MessageBoxOKNoReturn);

                return;
            }           
        }
        
        // Disconnects from the lobby before the gameplay scene reconnects and joins by room name.
        PhotonNetwork.Disconnect();

        //This is to set up the values, and then MC_Mission... will set up to start from initial

        Global.playOnlineMode = true;
        Global.playerSide = playerSide;
        Global.onlineMode = Global.OnlineMode.Campaign;

        Global.loadoutConfigID = playerLoadout;

        Global.PlayerAircraftName = playerPrefabName;

        Global.PlayerAircraftType = playerType;

        Global.SelectedMissionPrefabName = "MasterMission";     //default

        GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Hard;

        // Any value other than 2 plays on Hard.
        if (gameDiff == 2)
            GlobalGamePlayInterface.gameDiffMode = GlobalGamePlayInterface.GameDiffMode.Realistic;

        GameManagerNETSurvival.join_room_name = myRoom.Name;

        LoadoutPanelManager.strAircraftDisplayPrefabName = AircraftLockUnlock.GetPlayerDisplayPathString(itemCode);
        LoadoutPanelManager.bypass_loadout_manager = true;
        LoadoutPanelManager.vehicleCode = itemCode;

        UpgradableEngine._upgradeIndex = playerEngineID;

        GlobalDifficulty.startHour = 0;
        GlobalDifficulty.startMin = 0;

        GlobalGameSession.displaySummaryPanel = true;

        GlobalGameSession.save();
        // This flag is set after save(), so it takes effect at runtime only.
        GlobalGameSession.returnToCoopScene = true;        // very important, if crashed it will return to coop room list

        //the next scene:
        Application.LoadLevel("MainGamePlay");
    }

}
