/*
 * Puts gameplay input on hold behind an in-game menu: opening the menu hides touch input and turns
 * off the HUD highlight and gunsight through their static flags, and returning restores them.
 * menuManagerActive is a static flag that records whether the menu is open.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{

	public bool enableOnStart = false;
	public bool unClickableForceOn = false;
	public static bool menuManagerActive = false;
	
	public GameObject menuPanel;
	public GameObject unclickablePanel;
	public GameObject tutorial;
	
	TouchInput tin;
	HUDHightLightScript[] highLightScripts;
	GunsightController gunsightController;
	
	// Use this for initialization
	void Start ()
	{
		menuManagerActive = false;
		// With enableOnStart set, the panel keeps whatever state it has in the scene.
		if (enableOnStart)
			return;
		if (menuPanel) {
			menuPanel.SetActive (false);
		}
	}
	
	void OnEnable ()
	{
		
	}
	
	public void MenuButtonClicked ()
	{
		menuManagerActive = true;
		unClickableForceOn = false;
		// The TouchInput found here is remembered so ReturnButtonClicked can reactivate it.
		tin = FindObjectOfType<TouchInput> ();
		if (tin) {
			tin.gameObject.SetActive (false);
		}
		HUDHightLightScript.isActive = false;
		GunsightController.isActive = false;
		
		
		menuPanel.SetActive (true);
		if (unclickablePanel != null) {
			unclickablePanel.SetActive (true);
		}
	}
	
	public void ReturnButtonClicked ()
	{
		menuManagerActive = false;
		DisableCameraMovement.disableCameraMovement = false;

		if (tin) {
			tin.gameObject.SetActive (true);

		}
		HUDHightLightScript.isActive = true;
		GunsightController.isActive = true;
					
		menuPanel.SetActive (false);
		// unClickableForceOn keeps the overlay up after returning; opening the menu clears it.
		if (unclickablePanel != null && !unClickableForceOn) {
			unclickablePanel.SetActive (false);
		} else if (unclickablePanel) {
			unclickablePanel.SetActive (true);
		}
	}
}
