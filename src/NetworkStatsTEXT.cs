/*
 * On enable, copies the player-count string of the stats component that matches the current
 * difficulty into txtText. Any other mode, or a missing component, leaves the text unchanged.
 */
using UnityEngine;

public class NetworkStatsTEXT : MonoBehaviour
{

    public NetworkStats EasyNetworkStats;
    public NetworkStats HardNetworkStats;
    public NetworkStats RealisticNetworkStats;

    public UnityEngine.UI.Text txtText;

    void OnEnable()
    {
        // The string shows whatever that component last read; no new query is started here.
        switch (GlobalGamePlayInterface.gameDiffMode)
        {
            case GlobalGamePlayInterface.GameDiffMode.Easy:
                if (EasyNetworkStats) txtText.text = EasyNetworkStats.playerCountStr;
                break;

            case GlobalGamePlayInterface.GameDiffMode.Hard:
                if (HardNetworkStats) txtText.text = HardNetworkStats.playerCountStr;
                break;

            case GlobalGamePlayInterface.GameDiffMode.Realistic:
                if (RealisticNetworkStats) txtText.text = RealisticNetworkStats.playerCountStr; ;
                break;
        }
    }
}
