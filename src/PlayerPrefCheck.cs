using UnityEngine;

/// <summary>
/// On MainUI: when the nation changes, the aircraft last viewed for that nation is shown again.
/// </summary>
public class PlayerPrefCheck : MonoBehaviour {

	public ShopManager shopManager;

	public void AircraftPrefabLoad (string countryName)
	{
		// ShopManager.ItemClicked stores the last viewed prefab under this key.
		string key = countryName + "AircraftPrefabName1";
		if (PlayerPrefs.HasKey (key)) {
			shopManager.ItemClicked (PlayerPrefs.GetString (key));
		}
	}
}
