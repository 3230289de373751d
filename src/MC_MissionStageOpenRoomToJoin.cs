using UnityEngine;

// This mission stage controller is to hold a updated version of the room setting
// this will start only (at stage_0) when players logged in and agreed to accept this mission
// After 60 second, the room will close
public class MC_MissionStageOpenRoomToJoin : MonoBehaviour
{
    public int room_max_player_count = 4;   // default, use it when commander selects to join mission, max allow player
    public int max_new_join_player_allow = 1; // default, but w/h time over this room will close too
    public int min_new_join_player_allow = 1; // default, but w/h time over this room will close too

    public string room_text_desc;

    public string map_desc;
    public int time_lapse;               // in second

    public int joiner_team_id = 1;

    public AircraftLockUnlock.StoreAircraft joiner_equipment;    //Runtime data, once user selected

    public AircraftInfo.AircraftType joiner_type;          //Runtime data, once user selected, this is string type of AircraffType

    public int joiner_engine_upgrade = 0;                   //Runtime data, once user selected

    public int joiner_loadout_id = 0;

    public int joiner_misc_upgrade = 0;                   //Runtime data, once user selected

    public int newJoinPlayerCount = 0;                      //Runtime data, total certain room, increase by event

    public bool ignore_next_stage = true;

    private bool isStage_0 = false;

    int unPauseCounter;

    private void Awake()
    {
        if (Debug.isDebugBuild)
        {
        }
    }
    
    void Start()
    {
    }
    
    void OnPhotonPlayerConnected(PhotonPlayer playerConnected)
    {
        newJoinPlayerCount++;
        // Each new joiner triggers an immediate check instead of waiting for the next one-second
        // poll.
        SlowUpdate();
    }
    
    void OnPhotonPlayerDisconnected(PhotonPlayer playerDisconnected)
    {
        newJoinPlayerCount--;
    }
    
    void SetStage_0()
    {
        // Only a stage chosen as stage 0 by the MC moves on to the next stage; elsewhere the stage
        // just closes the room.
        ignore_next_stage = false;//since this stage specified at the MC, 
        isStage_0 = true;
    }
    
    // can be implemented by each individual mission
    void StartStageWorker()
    {   
        OpenRoom();
        InvokeRepeating("SlowUpdate", 1.0f, 1.0f);
    }
        
    // can be implemented each individual mission
    void SlowUpdate()
    {
        // The minimum and maximum tests are joined by OR, so reaching either one ends the stage; a
        // client that is not the master also leaves at once.
        if ((newJoinPlayerCount >= min_new_join_player_allow) || (newJoinPlayerCount >= max_new_join_player_allow) || (PhotonNetwork.room.PlayerCount >= PhotonNetwork.room.MaxPlayers) || !PhotonNetwork.isMasterClient)        
        { // exit out and move to the next stage
            CloseRoom();
            
            CancelInvoke("SlowUpdate");
                
            if(!ignore_next_stage)
                SendMessageUpwards("LaunchNextStage");
        }
    }

    private void OnDisable()
    {
        // Leaving the stage always closes the room and stops the polling.
        CloseRoom();
        CancelInvoke("SlowUpdate");
    }
    
    
    // Internal functions to handle room operation
    void OpenRoom()
    {
        if (!PhotonNetwork.isMasterClient)
            return;

		// Only the master may change the room; the joiners' settings are published as room
		// properties that the room browser reads.
		PhotonNetwork.room.MaxPlayers = room_max_player_count;
        PhotonNetwork.room.open = true;
        PhotonNetwork.room.visible = true;

        ExitGames.Client.Photon.Hashtable roomProp = PhotonNetwork.room.CustomProperties;

        roomProp["room_desc"]             = room_text_desc;
        roomProp["joiner_team_id"]        = joiner_team_id;
        roomProp["joiner_loadout_id"]     = joiner_loadout_id;
        roomProp["joiner_engine_upgrade"] = joiner_engine_upgrade;
        roomProp["joiner_misc_upgrade"]   = joiner_misc_upgrade;
        // The enums are stored as strings because the room list casts these values to string.
        roomProp["joiner_equipment"]      = joiner_equipment.ToString();
        roomProp["joiner_type"]           = joiner_type.ToString();
        roomProp["SelectedMissionPrefabName"] = Global.SelectedMissionPrefabName;       //important, this is default
        roomProp["map_desc"]              = map_desc;
        roomProp["min_new_join_player_allow"] = min_new_join_player_allow;

        PhotonNetwork.room.SetCustomProperties(roomProp, null, false);
        
        if (isStage_0)
        { 
            // The host waits paused at stage 0; CloseRoom unpauses.
            Time.timeScale = 0;
            AudioListener.pause = true;
            FindObjectOfType<PanelWaitForPlayerController>().StartWaitForPlayer();
        }

    }

    void CloseRoom()
    {
        if (!PhotonNetwork.isMasterClient)
            return;
        
        Time.timeScale = 1;
        AudioListener.pause = false;
        FindObjectOfType<PanelWaitForPlayerController>().StopWaitForPlayer();
        // Unpause is sent every 3 seconds, up to 100 times, to override any pause that comes in
        // later.
        InvokeRepeating("KeepUnPause100Times", 3, 3);

        // If the room is full or the join cap is reached it closes now; otherwise it stays
        // joinable for another 60 seconds.
        if (PhotonNetwork.room.PlayerCount >= PhotonNetwork.room.MaxPlayers || (newJoinPlayerCount >= max_new_join_player_allow))
        {            //up to 4 players
            SlowCloseRoom();
        }
        else
        {
            Invoke("SlowCloseRoom", 60.0f);                             //Commander is default in this room and Max of 4 with this mission can accept
        }
    }

    void SlowCloseRoom()
    {
        PhotonNetwork.room.open = false;
        PhotonNetwork.room.visible = false;
    }

    void KeepUnPause100Times()
    {
        SendMessageUpwards("UnPauseGame");
        unPauseCounter++;
        if(unPauseCounter >= 100)
        {
            CancelInvoke("KeepUnPause100Times");
        }
    }
}
