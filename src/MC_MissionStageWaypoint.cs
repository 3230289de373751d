using UnityEngine;

public class MC_MissionStageWaypoint : MonoBehaviour
{
    public int mySide = 1; //1 = blue, 2 = red, only broadcast to this side player

    void StartStageWorker()
    {
        //just to indicate that this stage has started
    }
    
    void OnTriggerEnter(Collider other)
    {
        // Requires a trigger collider; any object tagged Player on the matching side advances the
        // stage.
        if(other.tag == "Player" && mySide == Global.playerSide)
            SendMessageUpwards("LaunchNextStage");
    }
}
