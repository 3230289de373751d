using UnityEngine;

// This is the entire Mission control logic.
// The concept of this class (which should be make similar to MP Campaign and Private room)
// Single player and multiplayer, SP - AI(70%)/Human(30%)
// Co-oop, host on MP
// The scripting contains multiple stages, each stage has its own subroutine (MonoBehavier)
public class MC_MissionController : MonoBehaviour
{
    //single plaayer, client, host code all the same
    public GameObject[] Stages;

    // current stage index
    public int currentStageIndex = 0;

    /// <summary>
    /// Every stage starts inactive; SlowStart turns on only the current one.
    /// </summary>
    private void Awake()
    {
        foreach (GameObject stage in Stages)
        {
            stage.SetActive(false);
        }

        //disable the event builder if any
        GameEventCreatorScript gameEvent = FindObjectOfType<GameEventCreatorScript>();
        if (gameEvent)
        {
            gameEvent.act = false;
        }
    }

    private void Start()
    {
        //change the minimap radar radius around the player
        HUDHightLightScript[] hl = FindObjectsOfType<HUDHightLightScript>();
        // Only highlights still set to the 3000 radius are shrunk to 25; any other radius is left
        // as it is.
        for (int i = 0; i < hl.Length; i++)
        {
            if (hl[i].minRadius == 3000)
            {
                hl[i].minRadius = 25;
            }
        }

        //disable Referee Manager
        FindObjectOfType<RefereeManager>().DisableRefereeManager();

        // The 15 second delay gives the room time to settle before stage 0 is set up; clients read
        // MC_Stage from the room properties at that point.
        Invoke("SlowStart", 15.0f); // important : adjust to up to (15s)
    }

    private void SlowStart()
    {
        if (PhotonNetwork.isMasterClient)
        {
            currentStageIndex = 0;
            // Only the master runs SetStage_0, which makes stage 0 wait for joiners and advance on
            // its own.
            Stages[currentStageIndex].SetActive(true);
            Stages[currentStageIndex].BroadcastMessage("SetStage_0");
            Stages[currentStageIndex].BroadcastMessage("StartStage");

            //need to broadcast this info to all client
            ExitGames.Client.Photon.Hashtable roomProp = PhotonNetwork.room.CustomProperties;

            // Add throws if MC_Stage is already in the hashtable, so this path expects a fresh
            // room.
            roomProp.Add("MC_Stage", currentStageIndex);
            PhotonNetwork.room.SetCustomProperties(roomProp, null, false);
        }
        else
        {
            ExitGames.Client.Photon.Hashtable roomProp = PhotonNetwork.room.CustomProperties;

            // If the master has not published MC_Stage yet, check again on the next frame.
            if (!roomProp.ContainsKey("MC_Stage"))
            {
                Invoke("SlowStart", 0f);
                return;
            }
            int currentStageaIndexOnServer = (int)roomProp["MC_Stage"];
            Stages[currentStageaIndexOnServer].SetActive(true);
            Stages[currentStageaIndexOnServer].BroadcastMessage("StartStage");
            
            // A client that arrives during stage 0 is paused, with time scale 0 and audio muted,
            // until the wait-for-player panel lets it go.
            if (currentStageaIndexOnServer == 0)    // no need to wait for the first stage.
            {
                FindObjectOfType<PanelWaitForPlayerController>().StartWaitForPlayer();
                Time.timeScale = 0;
                AudioListener.pause = true;
            }
        }
    }

    /// <summary>
    /// Past the last stage this does nothing more, and the room stage is not updated again.
    /// </summary>
    public void LaunchNextStage()
    {
        Stages[currentStageIndex].SetActive(false);
        currentStageIndex++;
        if (currentStageIndex < Stages.Length)
        {
            Stages[currentStageIndex].SetActive(true);
            Stages[currentStageIndex].BroadcastMessage("StartStage");
            SetRoomStage();
        }
    }

    private void SetRoomStage()
    {
        ExitGames.Client.Photon.Hashtable roomProp = PhotonNetwork.room.CustomProperties;

        roomProp["MC_Stage"] = currentStageIndex;

        PhotonNetwork.room.SetCustomProperties(roomProp, null, false);
    }
}
