/*
 * Tracks whether the basic-controls tutorial is running; starting it also activates its object,
 * and ending only clears the flag.
 */
using UnityEngine;

public class MainGamePlayTutoriaManager : MonoBehaviour {

	public bool tutorialRunning;

	public GameObject tutorialBasicControls;

	public void Start_TutorialBasicControls()
	{
		tutorialRunning = true;
		tutorialBasicControls.SetActive(true);
	}

	public void End_TutorialBasicControls()
	{
		tutorialRunning = false;
	}
}
