/*
 * Keeps the profile panel hidden at start until the profile button shows it.
 */
using UnityEngine;

public class PlayerProfileManager : MonoBehaviour {

	public GameObject playerProfile;

	void Start () {
		playerProfile.SetActive (false);
	}

	public void ProfileButtonClicked () {
		playerProfile.SetActive(true);
	}

}
