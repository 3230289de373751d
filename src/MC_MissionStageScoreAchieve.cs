/*
 * On the configured side only, this polls the session score once a second after StartStageWorker
 * and asks the mission controller for the next stage when minimum_score is reached.
 */
using UnityEngine;

public class MC_MissionStageScoreAchieve : MonoBehaviour
{
    public int minimum_score = 1;

    public int mySide = 1; //1 = blue, 2 = red, only broadcast to this side player
    
    void StartStageWorker()
    {
        if (Global.playerSide == mySide)
        {
            InvokeRepeating("CheckScore", 1.0f, 1.0f);
        }
    }

    void CheckScore()
    {
        if(GlobalGameSession.my_score >= minimum_score)
        {
            CancelInvoke("CheckScore");
            SendMessageUpwards("LaunchNextStage");
        }
    }

    void OnDisable()
    {
        CancelInvoke("CheckScore");
    }
}
