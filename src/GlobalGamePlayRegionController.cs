/*
 * Turns a dropdown choice into a static cloud region code, saves the choice in PlayerPrefs and
 * shows the network ping. Awake restores a saved index, or falls back to index 0 and the us
 * region. When ChangeServerRegion is called, it updates the region, asks stats objects to query
 * again, saves the index and has the event manager run its SlowUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalGamePlayRegionController : MonoBehaviour {
    public Dropdown dropDownServerSelector;
    public GameObject initialNetStats;
    public Text txtPing;

    /// <summary>
    /// Static, so the value is shared by every instance; the default us matches dropdown index 0.
    /// </summary>
    public static CloudRegionCode selected_region_code = CloudRegionCode.us;

    public void Awake() {
        txtPing.text = string.Empty;
        if (PlayerPrefs.HasKey("selected_region_code")) {
            dropDownServerSelector.value = PlayerPrefs.GetInt("selected_region_code");
            // A saved index outside 0 to 3 matches no case, so the region stays at its previous
            // value.
            ReadServerSelection();
        } else {
            dropDownServerSelector.value = 0;
            selected_region_code = CloudRegionCode.us;
        }
    }

    void Start() {
        InvokeRepeating("SlowUpdate", 0.25f, 0.25f);
    }

    void ReadServerSelection() {
        switch (dropDownServerSelector.value) {
        case 0:
            selected_region_code = CloudRegionCode.us;
            break;

        case 1:
            selected_region_code = CloudRegionCode.usw;
            break;

        case 2:
            selected_region_code = CloudRegionCode.asia;
            break;

        case 3:
            selected_region_code = CloudRegionCode.eu;
            break;

        }
    }

    public void ChangeServerRegion() {
        ReadServerSelection();
        // The region is read first so that the receivers of these broadcasts see the new code.
        initialNetStats.BroadcastMessage("QueryStats", 0f, SendMessageOptions.DontRequireReceiver);
        transform.parent.BroadcastMessage("NetworkStatsRequery");
        PlayerPrefs.SetInt("selected_region_code", dropDownServerSelector.value);
        FindObjectOfType<GameEventManagerScript>().BroadcastMessage("SlowUpdate");
    }

    void SlowUpdate() {
        // Offline mode hides the label; online but not yet connected leaves its last text in
        // place.
        if (PhotonNetwork.offlineMode) {
            txtPing.gameObject.SetActive(false);
        } else if (PhotonNetwork.connected) {
            txtPing.text = PhotonNetwork.GetPing().ToString() + "ms";
        }
    }

}
