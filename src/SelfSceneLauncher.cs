/*
 * Loads sceneName at Start when autoLaunchAtStart is set, or on call, after asking the parent
 * hierarchy to stop network stats queries.
 */
using UnityEngine;

public class SelfSceneLauncher : MonoBehaviour
{
    public string sceneName = "MultiplayerCampaign";
    public bool autoLaunchAtStart = false;
    
    void Start()
    {
        if(autoLaunchAtStart)
            LaunchCampaignScene();
    }

    public void LaunchCampaignScene()
    {
        if(transform.parent)
            transform.parent.BroadcastMessage("StopAllNetWorkStatsQuery");

        Application.LoadLevel(sceneName);
    }
}
