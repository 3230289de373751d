/*
 * Runs the country flag picker. The flag button opens the flag panel and a blocking panel, and
 * each country handler calls SetCountry with a sprite index, display label and enum name.
 * SetCountry shows the choice, closes both panels, saves the country in PlayerPrefs, reloads
 * aircraft prefabs and clears the cached compatible terrains.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlagManager : MonoBehaviour
{
	public GameObject FlagMenuButton;
	public GameObject FlagPanel;
	public GameObject UnclickablePanel;
	public GameObject MainUI;

    public NetworkStats initialNetStats;

    public static string FlagSelectKey = "FlagSelect_1";
	PlayerPrefCheck playerPrefCheck;
	
	public Text PlayerFlagText;
	public Sprite[] FlagSprite;
	public Image ImageFlagOnButton;
    public BGMusicManager musicManager;

	bool act;

	void Start() {
		playerPrefCheck = MainUI.GetComponent<PlayerPrefCheck>();
		UnclickablePanel.SetActive(false);
		FlagPanel.SetActive(false);
		// Flag clicks are ignored until LateStart sets act, two seconds after Start.
		Invoke("LateStart", 2.0f);
	}

	void LateStart() {
		act = true;
	}

	public void SetCountry(int spriteID, string countryNameDisplay, string countryName) {
	    // The handlers pass indices 0 to 4 for USA, Britain, Germany, Japan and USSR, so
	    // FlagSprite must hold the flags in that order.
	    ImageFlagOnButton.sprite = FlagSprite[spriteID];
	    FlagPanel.SetActive(false);
	    UnclickablePanel.SetActive(false);
	    PlayerFlagText.text = countryNameDisplay;
	    
	    PlayerPrefs.SetString(FlagSelectKey, countryName);
	    playerPrefCheck.AircraftPrefabLoad(countryName);
		GlobalGamePlayInterface.compatibleTerrains = null;

        // systemMemorySize is in megabytes, so stats are only re-queried on devices reporting more
        // than 512.
        if (SystemInfo.systemMemorySize > 512) {
            initialNetStats.BroadcastMessage("QueryStats", 0.0f, SendMessageOptions.DontRequireReceiver);
        }
	}


	public void OnFlagClick() {
		if (act) {
			FlagPanel.SetActive(true);
			UnclickablePanel.SetActive(true);
		}
	}

	public void UsaFlagClicked() {
	    SetCountry(0, "USA", AircraftLockUnlock.GameCountry.USA.ToString());
        musicManager.PlaySingleSong(0);
	}

	public void BritishFlagClicked() {
		SetCountry(1, "BRITAIN", AircraftLockUnlock.GameCountry.BRITISH.ToString());
		musicManager.PlaySingleSong(1);
	}

	/// <summary>
	/// This handler does not call PlaySingleSong.
	/// </summary>
	public void GermanFlagClicked() {
		SetCountry(2, "GERMANY", AircraftLockUnlock.GameCountry.GERMAN.ToString());
	}

	public void JapanFlagClicked() {
		SetCountry(3, "JAPAN", AircraftLockUnlock.GameCountry.JAPAN.ToString());
        musicManager.PlaySingleSong(2);
	}

	public void SovietFlagClicked() {
		SetCountry(4, "USSR", AircraftLockUnlock.GameCountry.SOVIET.ToString());
        musicManager.PlaySingleSong(3);
	}
}
