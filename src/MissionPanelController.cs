/*
 * Connects to the chosen Photon region and, on each room-list update, rebuilds the list with one
 * entry for each open room that has a free slot. Each entry gets the room and the joiner settings
 * that MC_MissionStageOpenRoomToJoin.OpenRoom stores in custom properties, so the keys read here
 * must match the keys written there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MissionPanelController : Photon.MonoBehaviour
{

    public string gameVersion;

    public GameObject roomListPanel;    //drag gameObject : ScrollContent (UnityEngine.UI.VerticalLayoutGroup)
    public GameObject roomItemPrefab;

    private RoomInfo[] roomList;

    void Start()
    {
        Global.onlineMode = Global.OnlineMode.Campaign;

        gameVersion = Global.composeGameVersion();

        PhotonNetwork.ConnectToRegion(GlobalGamePlayRegionController.selected_region_code, gameVersion); // this will trigger the cycle repeated below					    

    }

    void OnReceivedRoomListUpdate()
    {
        Debug.Log("OnReceivedRoomListUpdate *****************************************************");

        //need to remove all item first in this cloned panel 
        for (int i = 0; i < roomListPanel.transform.childCount; i++)
        {
            // Destroy is deferred until the end of the frame, so childCount and the indexes stay
            // valid while this loop runs.
            Destroy(roomListPanel.transform.GetChild(i).gameObject);
        }

        roomList = PhotonNetwork.GetRoomList();

        for (int i = 0; i < roomList.Length; i++)
        {
            // Closed or full rooms are skipped, so a room at 3 of 4 players is listed and a room
            // at 4 of 4 is not.
            if (roomList[i].open && roomList[i].PlayerCount < roomList[i].MaxPlayers)
            {
                GameObject roomEntryPanel = Instantiate(roomItemPrefab);
                roomEntryPanel.transform.SetParent(roomListPanel.transform);

                // SetParent keeps the world transform by default, so scale and rotation are reset
                // here to fit the layout group.
                roomEntryPanel.transform.localScale = new Vector3(1, 1, 1);
                roomEntryPanel.transform.localRotation = Quaternion.identity;

                ExitGames.Client.Photon.Hashtable roomProp = roomList[i].CustomProperties;

                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().myRoom = roomList[i];
                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().txtMapName.text = (string)roomProp["map_desc"];
                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().txtDesc.text = (string)roomProp["room_desc"];
                // Room names are expected to hold the author before the separator and a difficulty
                // number after it, which is parsed below into gameDiff.
                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().txtAuth.text = roomList[i].Name.Split(RoomSelectPanelController.roomNameSeparator)[0];

                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().playerType = (string)roomProp["joiner_type"];
                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().itemCode = (string)roomProp["joiner_equipment"];
                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().playerPrefabName = AircraftLockUnlock.GetPlayerPrefabName(
                    roomEntryPanel.GetComponent<MC_RoomItemPanelController>().itemCode);
                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().playerSide = (int)roomProp["joiner_team_id"];
                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().playerLoadout = (int)roomProp["joiner_loadout_id"];
                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().playerSkin = (int)roomProp["joiner_misc_upgrade"];
                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().playerEngineID = (int)roomProp["joiner_engine_upgrade"];

                roomEntryPanel.GetComponent<MC_RoomItemPanelController>().gameDiff = int.Parse(roomList[i].Name.Split(RoomSelectPanelController.roomNameSeparator)[1]);

                // The entry is shown only from here on, so if the prefab is stored inactive, its
                // clone stays hidden until all its fields are filled.
                roomEntryPanel.SetActive(true);  //Very important !!!!*******************8
            }
        }
    }

    public void QuitScene()
    {
        SceneManager.LoadScene("MainUI", LoadSceneMode.Single);
    }
}
