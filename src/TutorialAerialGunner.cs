/*
 * Runs the aerial gunner tutorial. It sets loadout config 3 on Awake and widens the minimum radius
 * of the HUD highlights present at Start. It polls each second for the Player, tells it to start
 * the autopilot lock turn, and five seconds later shows the intro texts. Ten seconds after the
 * texts finish, it checks every five seconds for four air kills. On success it adds award_XP to
 * the silver amount, saves, congratulates, and stops the game ten seconds later.
 */
using UnityEngine;
using System.Collections;

public class TutorialAerialGunner : MonoBehaviour {

	GameObject player;
	public int award_XP=2000;

	void Awake()
	{
		Global.loadoutConfigID = 3;
	}

	void Start () {
		InvokeRepeating("SlowUpdate",1f,1f);

		// FindObjectsOfType returns only the active objects present now, so highlights spawned
		// later keep their own radius.
		HUDHightLightScript[] hls = FindObjectsOfType<HUDHightLightScript>();
		foreach(HUDHightLightScript hl in hls)
		{
			hl.minRadius = 500f;
		}
	}

	void SlowUpdate()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		if(player)
		{
			player.BroadcastMessage("StartAutoPilotLockTurn");
			// Cancelling the poll once the player is found makes the tutorial start only once.
			CancelInvoke("SlowUpdate");
			Invoke("_Start_TutorialBasicControls",5f);
		}
	}
	
	void _Start_TutorialBasicControls()
	{
		// The broadcast reaches this object and its children, so any child component with a method
		// of this name also runs.
		BroadcastMessage("Start_TutorialBasicControls");
	}
	
	IEnumerator Start_TutorialBasicControls()
	{
		string[] texts1 = new string[]{
			"Welcome to Aerial Gunner training session.                  " };
		SendMessageUpwards("showTexts",texts1);
		// Each batch of text is waited out by polling NaviText.isBusy once per second before the
		// next step.
		while(NaviText.isBusy)
		{
			yield return new WaitForSeconds(1f);
		}
		string[] texts10 = new string[]{
			"There are four aerial targets for your practice\n at multiple distances.",
			"Shoot them down as quickly as possible before they kill you.\n          " };
		SendMessageUpwards("showTexts",texts10);
		while(NaviText.isBusy)
		{
			yield return new WaitForSeconds(1f);
		}
		yield return new WaitForSeconds(10f);
		InvokeRepeating("CheckMissionEnded",5f, 5f);
	}
	
	void CheckMissionEnded()
	{
		if(GlobalGameSession.my_Air_kills>=4)
		{
			CancelInvoke("CheckMissionEnded");
			MissionEnded();
		}
	}
	
	void MissionEnded()
	{
		// The award goes into the silver medal amount, although the message calls it XP.
		GlobalPilotProfile.SetSilverAmount(GlobalPilotProfile.player_silverMedal_amount + award_XP);
		GlobalPilotProfile.SaveSettings(true);
		string[] texts1 = new string[]{
			"Congratulation!",
			"Mission accomplished!",
			"You've earnt "+award_XP+" XP"};
		SendMessageUpwards("showTexts",texts1);
		Invoke("QuitGame",10f);
	}
	
	void QuitGame()
	{

		GlobalGameSession.displaySummaryPanel = false;
		GlobalGameSession.save();
		SendMessageUpwards("GameStop");
	}
}
