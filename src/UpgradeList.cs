using UnityEngine;

/// <summary>
/// One upgrade slot of the aircraft in the loadout panel (engine, weapon or misc): its items, and
/// the one chosen, kept per aircraft through VelnodexCloud as "aircraftCode_Type".
/// </summary>
public class UpgradeList : MonoBehaviour {

	public enum UpgradeType { Engine, Weapon, Misc }

	public UpgradeType upgradeType;
	public string[] itemDescs;
	public string defaultItemDesc = string.Empty;

	string Key ()
	{
		// The shown vehicle's code, as the cloud save names these keys (e.g. "US_P40_Weapon").
		return LoadoutPanelManager.vehicleCode + "_" + upgradeType.ToString ();
	}

	void OnEnable ()
	{
		defaultItemDesc = itemDescs [VelnodexCloud.GetInt (Key (), 0)];
	}

	public void SelectItem (int index)
	{
		VelnodexCloud.SetInt (Key (), index);
		defaultItemDesc = itemDescs [index];
	}
}
