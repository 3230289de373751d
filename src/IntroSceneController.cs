/*
 * Start goes straight to LoadGame, which shows the loading panel and opens the MainUI scene. The
 * advertisement panel and the once-only agreement panel are reached through their button handlers.
 */
using UnityEngine;
using System.Collections;

public class IntroSceneController : MonoBehaviour {

	public GameObject AdvertisementPanel;
	public GameObject AgreementPanel;
	public GameObject LoadingPanel;

	// Use this for initialization
	void Start () {
		//Load game here
		LoadGame();
	}
	

	#region Advertisement Panel
	private void ShowAdvertisement()
	{
		AdvertisementPanel.SetActive(true);
	}

	public void ContinueButton_clicked()
	{
		AdvertisementPanel.SetActive(false);

		//Show Agreement Panel
		ShowAgreement();
	}

	public void ShowMeButton_clicked()
	{
		Application.OpenURL("https://crowdfunding.example/projects/mobile-vr-headset");
	}
	#endregion
	

	#region Agreement Panel	
	private void ShowAgreement()
	{	
		//Show agreement once...
		if(!PlayerPrefs.HasKey("AgreementClicked"))
		{
			// Shown only until AgreeButton_clicked stores AgreementClicked; after that the game
			// loads directly.
			AgreementPanel.SetActive(true);
		}
		else
		{
			//Load game
			LoadGame();
		}

		
	}

	public void AgreeButton_clicked()
	{
		PlayerPrefs.SetInt("AgreementClicked", 1);
		LoadGame();
	}

	public void DisAgreeButton_clicked()
	{
		//Exit Game
		Application.Quit();
	}	
	#endregion

	private void LoadGame()
	{
		LoadingPanel.SetActive(true);

		// A stored WelcomeTutorialFinished key marks a returning player. Otherwise this is a fresh
		// start, and the three data tables are replaced with empty ones before the scene loads.
		if(VelnodexCloud.HasKey("WelcomeTutorialFinished"))
		{
			VelnodexCloudDataSaveRestoreManager.didFreshStarted = false;
			Application.LoadLevel("MainUI");
		}
		else
		{
			VelnodexCloudDataSaveRestoreManager.didFreshStarted = true;
			VelnodexCloudDataSaveRestoreManager.dataTable_String = new System.Collections.Hashtable();
			VelnodexCloudDataSaveRestoreManager.dataTable_Float = new System.Collections.Hashtable();
			VelnodexCloudDataSaveRestoreManager.dataTable_Int = new System.Collections.Hashtable();
			Application.LoadLevel("MainUI");
		}
	}

}
