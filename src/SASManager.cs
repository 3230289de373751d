/*
 * Shows aircraft stats and upgrade descriptions. SASChange copies an aircraft's speed, armament,
 * survivability and name into sliders and a label. Each frame, Update finds the engine, weapon and
 * misc upgrade lists, shows their default descriptions, and publishes the weapon one as the
 * loadout name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SASManager : MonoBehaviour {

	//variables
	public Slider SpeedSlider;
	public Slider ArmamentSlider;
	public Slider SurvivabilitySlider;
	public Text AircraftText;
	public Text engineText;
	public Text weaponText;
	public Text miscText;
    /// <summary>
    /// Holds the last found upgrade list of each type; a field stays as it was when a frame finds
    /// none of that type.
    /// </summary>
    UpgradeList engineUpgrade;
    UpgradeList weaponUpgrade;
    UpgradeList miscUpgrade;

    public void SASChange(AircraftInfo aircraft)
	{
		SpeedSlider.value = aircraft.speed;
		ArmamentSlider.value = aircraft.arm;
		SurvivabilitySlider.value = aircraft.survival;
		AircraftText.text = aircraft.aircraftName;
	}
	
	// Update is called once per frame
	void Update () {

        // Scans all upgrade lists every frame; with two Engine lists, the later one in the array
        // wins.
        UpgradeList[] uDef = FindObjectsOfType<UpgradeList>();
        for (int i = 0; i < uDef.Length; i++)
        {
            if(uDef[i].upgradeType == UpgradeList.UpgradeType.Engine)
            {
                engineUpgrade = uDef[i];
            }
            if (uDef[i].upgradeType == UpgradeList.UpgradeType.Weapon)
            {
                weaponUpgrade = uDef[i];
            }
            if (uDef[i].upgradeType == UpgradeList.UpgradeType.Misc)
            {
                miscUpgrade = uDef[i];
            }
        }

        // Unity's bool check is false for a destroyed object, so text is only set while a list
        // exists.
        if (engineUpgrade)
        {
            engineText.text = engineUpgrade.defaultItemDesc;
        }
        if (weaponUpgrade)
        {
            weaponText.text = weaponUpgrade.defaultItemDesc;
        }
        if (miscUpgrade)
        {
            miscText.text = miscUpgrade.defaultItemDesc;
        }

        //sets current loadout Name
        if (weaponUpgrade)
        {
            // The weapon description doubles as the loadout name, shared through
            // LoadoutPanelManager.
            LoadoutPanelManager.loadoutDesc = weaponUpgrade.defaultItemDesc;
        }
    }
}
