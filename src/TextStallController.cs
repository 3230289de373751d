/*
 * Each frame, copies the static show flag onto the stall text object; in Realistic difficulty it
 * hides the text and removes this component instead.
 */
using UnityEngine;

public class TextStallController : MonoBehaviour {
	public static bool show;
	public GameObject GO_textStall;

	void Start()
	{
		if (GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic)
		{
			GO_textStall.SetActive(false);
			GameObject.Destroy(GetComponent<TextStallController>());
			return;
		}
	}

	// Update is called once per frame
	void Update () {
		if (show)
		{
			GO_textStall.SetActive(true);
		}
		else
		{
			GO_textStall.SetActive(false);
		}
	}
}
