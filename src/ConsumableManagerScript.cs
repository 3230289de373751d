using UnityEngine;

/// <summary>
/// The HUD's consumables display: once the player's aircraft has spawned, its weapons manager
/// shows the current weapon and what is left of it again.
/// </summary>
public class ConsumableManagerScript : MonoBehaviour {

	public void FindConsumableDisplayScript ()
	{
		WeaponsManager weaponsManager = GameObject.FindWithTag ("Player").GetComponentInChildren<WeaponsManager> ();
		if (weaponsManager) {
			weaponsManager.SetWeapon (weaponsManager.currentWeaponIndex);
		}
	}
}
