/*
 * Counts players for one terrain and game-mode combination. Each query connects to Photon with a
 * version string that encodes the combination and reads countOfPlayersInRooms. The main querier
 * starts the chain on enable by broadcasting QueryStats. _QueryStats builds the string and waits
 * on the static busyFlag so only one instance connects at a time. DelayConnect then connects, and
 * SlowUpdate polls every 0.5 s and updates the text. After three connected polls it disconnects,
 * releases the flag and passes QueryStats to nextNetworkStats, so the instances run one after
 * another.
 */
using UnityEngine;
using System.Collections;

public class NetworkStats : MonoBehaviour
{

    /// <summary>
    /// Shared by all instances; set in _QueryStats and cleared after three reads in SlowUpdate or
    /// in OnDisable.
    /// </summary>
    public static bool busyFlag = false;
    public bool isMainQuerier = true;

    /// <summary>
    /// Instance copy of busyFlag, refreshed in Update; unlike the static field, it is serialized
    /// and shows in the inspector.
    /// </summary>
    public bool _busyFlag = false;

    public TerrainLib.TerrainID terrainID;
    public GlobalGamePlayInterface.GameDiffMode gameMode;

    public UnityEngine.UI.Text txtText;

    /// <summary>
    /// Next link in the query chain; when it is null, the chain ends here.
    /// </summary>
    public NetworkStats nextNetworkStats;

    string connectionVersion;

    public int playerCount;
    public string playerCountStr;

    public bool isSUm = false;
    /// <summary>
    /// When set by SkipPlayerStats, QueryStats skips the lookup and SlowUpdate blanks the text;
    /// OnDisable resets it.
    /// </summary>
    public bool skip_to_next_stats;

    /// <summary>
    /// Counts connected polls that matched this query's version string.
    /// </summary>
    int count;

    void NetworkStatsRequery()
    {
        this.OnEnable();
    }

    void OnEnable()
    {
        if (txtText) txtText.text = "Updating...";

        if (isMainQuerier)
        {
            BroadcastMessage("QueryStats", 0f, SendMessageOptions.DontRequireReceiver);
        }
    }


    void OnDisable()
    {
        busyFlag = false;
        skip_to_next_stats = false;
    }

    void OnDestroy()
    {
        PhotonNetwork.Disconnect();
    }

    IEnumerator QueryStats(float delay)
    {
        if (!skip_to_next_stats)
        {
            // Polls once a second until the list of compatible terrains exists.
            while (GlobalGamePlayInterface.compatibleTerrains == null)
            {
                yield return new WaitForSeconds(1.0f);
            }

            foreach (TerrainLib.TerrainID t_ID in GlobalGamePlayInterface.compatibleTerrains)
            {
                // A terrainID of 0 matches any entry; if nothing matches, the text is cleared and
                // the chain moves on.
                if (t_ID == terrainID || terrainID == 0)
                {
                    BroadcastMessage("_QueryStats", delay);
                    yield break;
                }
            }

        }

        if (txtText) txtText.text = string.Empty;
        this.Invoke("ProceedNextStats", 0.1f);
    }

    IEnumerator _QueryStats(float delay)
    {

        yield return new WaitForSeconds(delay);
        // Summary entries do not connect; they only pass the chain along.
        if (isSUm == true)
        {
            Invoke("ProceedNextStats", 0f);
            yield break;
        }

        string terrainName;
        string gameModeName;

        // Mode 0 gives a version with no terrain part; None means the mode currently selected
        // globally.
        if (gameMode == 0)
        {
            terrainName = string.Empty;
            gameModeName = this.gameMode.ToString();
        }
        else
        {
            if (gameMode == GlobalGamePlayInterface.GameDiffMode.None)
            {
                terrainName = this.terrainID.ToString() + "_";
                gameModeName = GlobalGamePlayInterface.gameDiffMode.ToString();
            }
            else
            {
                terrainName = this.terrainID.ToString() + "_";
                gameModeName = this.gameMode.ToString();
            }

        }

        // Only the first three characters of the game version are kept, so 1.40 contributes 1.4.
        // SlowUpdate compares this string with the connected version.
        this.connectionVersion = Global.gameTitle + "_" + Global.gameVersion.Substring(0, 3) + "_" + GlobalNetwork.NetworkCode.ToLower() + "_" + Global.onlineMode + "_" + terrainName + gameModeName;


        // Waits for any other instance to release the shared flag before claiming it.
        while (busyFlag) { yield return new WaitForSeconds(0.1f); }

        busyFlag = true;

        // Retries every 0.2 s until the previous connection has closed.
        while (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
            yield return new WaitForSeconds(0.2f);
        }

        this.BroadcastMessage("DelayConnect", 0.25f);
    }

    IEnumerator DelayConnect(float delayTime)
    {
        Debug.Log("Request Stats For: " + connectionVersion);
        yield return new WaitForSeconds(delayTime);

        PhotonNetwork.ConnectToRegion(GlobalGamePlayRegionController.selected_region_code, connectionVersion);

        // Polling starts at once but is ignored until the connection is up with this query's
        // version.
        InvokeRepeating("SlowUpdate", 0f, 0.5f);
        count = 0;
    }

    void SlowUpdate()
    {
        if (PhotonNetwork.connected)
        {
            // Ignores a connection opened for a different query's version string.
            if (PhotonNetwork.gameVersion != this.connectionVersion) return;

            if (skip_to_next_stats)
            {
                if (txtText) txtText.text = string.Empty;
            }
            else
            {
                playerCountStr = "(" + PhotonNetwork.countOfPlayersInRooms.ToString() + " playing)";
                playerCount = PhotonNetwork.countOfPlayersInRooms;
                if (txtText) txtText.text = playerCountStr;
            }

            count++;

            // After three connected polls, roughly a second of readings, this query hands the
            // connection over.
            if (count >= 3)
            {
                count = 0;
                PhotonNetwork.Disconnect();
                Invoke("ProceedNextStats", 0.5f);
                CancelInvoke("SlowUpdate");
                busyFlag = false;
            }

        }

    }

    void Update()
    {
        this._busyFlag = busyFlag;
    }

    void SkipPlayerStats()
    {
        skip_to_next_stats = true;
    }

    void ProceedNextStats()
    {
        if (nextNetworkStats)
        {
            // Gives the next query a random start delay of 0 to 0.5 s.
            nextNetworkStats.BroadcastMessage("QueryStats", Random.Range(0f, 0.5f), SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Stops a pending handoff and the polling, then disconnects.
    /// </summary>
    void StopAllNetWorkStatsQuery()
    {
        CancelInvoke("ProceedNextStats");
        CancelInvoke("SlowUpdate");
        PhotonNetwork.Disconnect();
    }
}
