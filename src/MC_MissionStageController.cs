using System.Collections;
using UnityEngine;
using System.Collections.Generic;

// This is the most generic Mission Stage Controller class. 
// The concept of MC and MS is that, 
// the MC will activate (game Object) each stage one by one.

public class MC_MissionStageController : MonoBehaviour
{
    public string[] stage_desc;

    /// <summary>
    /// Only players whose Global.playerSide matches this value see the text and run the stage
    /// worker.
    /// </summary>
    public int mySide = 1; //1 = blue, 2 = red, only broadcast to this side player

    // after the stage intial per say, call the individual mission setup
    IEnumerator StartStage()
    {
        if(mySide == Global.playerSide)
        {
            MapPanelController.strMapObjective = string.Join("\n\n", stage_desc);
            SendMessageUpwards("showTexts", stage_desc); //singal the MC to trigger a map update
            // Waits until the on-screen text has finished, then adds a 5 second buffer before
            // starting the workers.
            while(NaviText.isBusy)
                yield return new WaitForSeconds(1.0f);
            Invoke("_StartStageWorker", 5); //after 5 second buffer to proceed to the next step/stage
        }
    }
    
    void _StartStageWorker()
    {
        // DontRequireReceiver lets stages that have no worker load without an error.
        BroadcastMessage("StartStageWorker", SendMessageOptions.DontRequireReceiver);
    }
    
    void OnDisable()
    {
        CancelInvoke("_StartStageWorker");
    }
    
        
}
