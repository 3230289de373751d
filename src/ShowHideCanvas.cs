/*
 * Shows or hides a canvas group and switches the static gunsight, navigation-text and gun-reticle
 * flags on or off with it.
 */
using UnityEngine;

public class ShowHideCanvas : MonoBehaviour {
	
	public CanvasGroup canvasGroup;
	
	public bool _interactable = true;
	
	public void ShowCanvas(){
		canvasGroup.alpha = 1;
		canvasGroup.interactable = true;
		
		GunsightController.isActive = true;
		NaviText.isActive = true;
		
		PlayableGunnerManager.showGunRectile = true;
	}
	
	public void HideCanvas(){
		canvasGroup.alpha = 0;
		// A hidden canvas still accepts input unless _interactable is false; it defaults to true.
		canvasGroup.interactable = _interactable;
		
		GunsightController.isActive = false;
		NaviText.isActive = false;
		
		PlayableGunnerManager.showGunRectile = false;
	}
}
