/*
 * Runs the bomber intercept tutorial. Once the Player exists, it waits five seconds, shows the
 * briefing, and after the text ends plus ten seconds it checks kills every five seconds. It
 * reports progress whenever the kill count changes. At two kills it awards XP reduced by deaths
 * and bailouts, saves the profile, and stops the game ten seconds later.
 */
using UnityEngine;
using System.Collections;

public class TutorialBomberIntercept : MonoBehaviour {

	/// <summary>
	/// Held as a float so the progress division is fractional; for example, 1 kill of 2 shows 50%.
	/// </summary>
	float 	win_kill_count = 2f;
	GameObject player;
	int prev_my_air_kill;
	public int award_XP=2000;
	void Start () {
		InvokeRepeating("SlowUpdate",1f,1f);
	}
	
	void SlowUpdate()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		if(player)
		{
			CancelInvoke("SlowUpdate");
			Invoke("_Start_TutorialBasicControls",5f);
		}
	}
	
	void _Start_TutorialBasicControls()
	{
		BroadcastMessage("Start_TutorialBasicControls");
	}
	
	IEnumerator Start_TutorialBasicControls()
	{
		string[] texts1 = new string[]{
			"Welcome to Bomber Intercept training session.",
			"Takeoff and climb to 2000 meters to intercept incoming B-24 bombers.\n               ",
			"Destroy all bombers to complete the training.\n                                      ",
			"Each bailout would cost 50 XP.\n                                                    ",
			"Each death would cost 100 XP.\n                                                      " };
		SendMessageUpwards("showTexts",texts1);
		while(NaviText.isBusy)
		{
			yield return new WaitForSeconds(1f);
		}
		yield return new WaitForSeconds(10f);
		InvokeRepeating("CheckMissionEnded",5f, 5f);
	}
	
	void CheckMissionEnded()
	{
		if(GlobalGameSession.my_Air_kills>=win_kill_count)
		{
			CancelInvoke("CheckMissionEnded");
			MissionEnded();
		}
		else
		{
			// Progress text appears only when the kill count differs from the previous check, so
			// five-second checks with no change stay silent.
			if(prev_my_air_kill != GlobalGameSession.my_Air_kills )
			{
				SendMessageUpwards("showText","Objective is "+Mathf.RoundToInt(GlobalGameSession.my_Air_kills / win_kill_count *100f)+"% completed!\n                                 ");
			}
			prev_my_air_kill = GlobalGameSession.my_Air_kills;
		}
	}
	
	void MissionEnded()
	{
		// MissionEnded is called here only after the threshold is met, so the award branch runs on
		// that path.
		if(GlobalGameSession.my_Air_kills>=win_kill_count)
		{
			float xpA =0f;
			xpA = award_XP;
			// For example, 2000 minus (1 death × 100 + 2 bailouts × 50) gives 1800; the next line
			// clamps the result at 0.
			xpA -= (GlobalGameSession.my_Death*100f + GlobalGameSession.my_Eject*50f);
			xpA = Mathf.Max(xpA,0f);
			GlobalPilotProfile.SetSilverAmount(GlobalPilotProfile.player_silverMedal_amount + Mathf.RoundToInt(xpA));
			GlobalPilotProfile.SaveSettings(true);
			string[] texts1 = new string[]{
				"Congratulation!",
				"Mission accomplished!",
				"You've earnt "+xpA+" XP"};
			SendMessageUpwards("showTexts",texts1);
		}
		Invoke("QuitGame",10f);
	}
	
	void QuitGame()
	{
		// The summary panel is turned off before the session is saved and GameStop is sent upward.
		GlobalGameSession.displaySummaryPanel = false;
		GlobalGameSession.save();
		SendMessageUpwards("GameStop");
	}
}
