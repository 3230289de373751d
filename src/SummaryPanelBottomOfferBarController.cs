/*
 * Links the summary panel's bottom bar to outside pages. Each time the bar is enabled, it shows
 * either a supporter or a non-supporter strip, chosen from the current subscription level.
 */
using UnityEngine;
using UnityEngine.UI;


public class SummaryPanelBottomOfferBarController : MonoBehaviour
{    
	public GameObject panelSubscription;
	public GameObject Supporter;
	public GameObject UnSupporter;
	public Image imgBottmBorder;

	public void btnModel3_click() {
		// Opens a store page only for the two listed distributions; any other value does nothing.
		switch (GlobalDist.platDist) {
		case GlobalDist.PlatformDistribution.AMA:
			Application.OpenURL ("https://www.amazon.com/dp/B000000000/");
			break;
		case GlobalDist.PlatformDistribution.GOO:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.model3testdrive");
			break;
		}
	}

	public void btnFacebookGroup_click() {
		Application.OpenURL ("https://www.facebook.com/groups/000000000000000/");
	}

	public void btnForum_click () {
		Application.OpenURL ("http://www.flightgame.example/forum/");
	}

	public void OnEnable() {
		Supporter.SetActive (false);
		UnSupporter.SetActive (false);
		// Only Bronze counts as non-supporter; every other level shows the supporter strip with a
		// blue border.
		if (IAP_Subs_Manager.currentSubLevel == IAP_Subs_Manager.SubLevel.Bronze) {
			UnSupporter.SetActive (true);
			imgBottmBorder.color = Color.black;
		} else {
			Supporter.SetActive (true);
			imgBottmBorder.color = Color.blue;
		}
	}

	public void BecomeSupporter () {
		panelSubscription.SetActive (true);
	}

}
