/*
 * Sums playerCount over the listed NetworkStats and writes "(N playing)" to the total text and to
 * the text for the currently selected difficulty.
 */
using UnityEngine;

public class NetworkStatsSUM : MonoBehaviour
{

    public NetworkStats[] networkStats;

    public UnityEngine.UI.Text txtSUM;
    public UnityEngine.UI.Text txtSUM_Easy;
    public UnityEngine.UI.Text txtSUM_Hard;
    public UnityEngine.UI.Text txtSUM_Realistic;

    void NetworkStatsRequery()
    {
        this.OnEnable();
    }

    void OnEnable()
    {
        if (txtSUM) txtSUM.text = "Updating...";
    }

    /// <summary>
    /// Reads the counts as they stand now; an entry that has not been queried yet adds its current
    /// value, which starts at 0.
    /// </summary>
    void QueryStats()
    {
        int sum = 0;
        string sumStr = string.Empty;

        foreach (NetworkStats n in this.networkStats)
        {
            sum += n.playerCount;
        }

        sumStr = "(" + sum.ToString() + " playing)";

        if (txtSUM) txtSUM.text = sumStr;

        // Only the text for the current mode is updated; the other mode texts keep their earlier
        // values.
        switch (GlobalGamePlayInterface.gameDiffMode)
        {
            case GlobalGamePlayInterface.GameDiffMode.Easy:
                if (txtSUM_Easy) txtSUM_Easy.text = sumStr;
                break;

            case GlobalGamePlayInterface.GameDiffMode.Hard:
                if (txtSUM_Hard) txtSUM_Hard.text = sumStr;
                break;

            case GlobalGamePlayInterface.GameDiffMode.Realistic:
                if (txtSUM_Realistic) txtSUM_Realistic.text = sumStr;
                break;

        }
    }
}
