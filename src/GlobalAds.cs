/*
 * Keeps the ad-disable flag in VelnodexCloud, writing it only when true; loading treats the key's
 * mere presence as true, whatever value it holds.
 */
using UnityEngine;

public class GlobalAds : MonoBehaviour {

	public static bool disableAds;

	public static void SaveSettings(){
		//SPECIAL SAVED VARIABLES
		if (disableAds == true) {
			VelnodexCloud.SetInt ("disableAds", 1);
		}
	}
	
	public static void _LoadSettings () {

		if (VelnodexCloud.HasKey ("disableAds")) {
			disableAds = true;
		} else {
			disableAds = false;
		}

	}

	public static bool displayFullScreenAd = false;

}
