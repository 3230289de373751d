/*
 * Deactivates every object in targets at Start when the global difficulty mode equals gameMode.
 */
using UnityEngine;

public class DisableOnGameDifficulty : MonoBehaviour {

	public GlobalGamePlayInterface.GameDiffMode gameMode;
	public GameObject[] targets;
	
	// Use this for initialization
	void Start () {
		if(GlobalGamePlayInterface.gameDiffMode == gameMode)
		{
			foreach(GameObject go in targets)
				go.SetActive(false);
		}
	}
}
