/*
 * Runs the dogfight basic tutorial. It polls each second for the Player and five seconds later
 * shows the intro texts. Ten seconds after the texts finish, it checks every five seconds for two
 * air kills and reports progress percentages when kills change. On success it adds the full award
 * to the silver amount, saves, shows a message, and stops the game ten seconds later.
 */
using UnityEngine;
using System.Collections;

public class TutorialDogfightBasic : MonoBehaviour {

	/// <summary>
	/// A float, so the progress division in CheckMissionEnded gives a fractional percentage.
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
			Invoke("_Start_Tutorial",5f);
		}
	}
	
	void _Start_Tutorial()
	{
		BroadcastMessage("Start_Tutorial");
	}
	
	IEnumerator Start_Tutorial()
	{
		string[] texts1 = new string[]{
			"Welcome to Dogfight Basic training session.\n                            ",
			"Destroy all enemy fighters to complete the training.\n                   "};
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
			// The progress message is shown only when the kill count has changed since the last
			// check.
			if(prev_my_air_kill != GlobalGameSession.my_Air_kills )
			{
				SendMessageUpwards("showText","Objective is "+Mathf.RoundToInt(GlobalGameSession.my_Air_kills / win_kill_count *100f)+"% completed!\n                                 ");
			}
			prev_my_air_kill = GlobalGameSession.my_Air_kills;
		}
	}
	
	void MissionEnded()
	{
		if(GlobalGameSession.my_Air_kills>=win_kill_count)
		{
			float xpA =0f;
			xpA = award_XP;
			// No deductions apply here; the clamp only matters if award_XP is set negative.
			xpA =  Mathf.Max(xpA,0f);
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
		GlobalGameSession.displaySummaryPanel = false;
		GlobalGameSession.save();
		SendMessageUpwards("GameStop");
	}
}
