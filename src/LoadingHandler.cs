/*
 * Simulates a loading bar: LoadingProgress resets the slider and label to zero, then starts a
 * coroutine that adds 0.03 every 0.3 seconds while the value is below 1, writing the whole
 * percentage each time (about 34 ticks, roughly ten seconds).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingHandler : MonoBehaviour
{
	public Slider loadingBar;
	public Text loadingPercentage;

	public void LoadingProgress()
	{
		loadingBar.value = 0;
		loadingPercentage.text = "0%";
		StartCoroutine (LoadingIncrease ());
	}

	IEnumerator LoadingIncrease()
	{
		while (loadingBar.value < 1) 
		{	
			yield return new WaitForSeconds(0.3f);
			loadingBar.value += 0.03f;
			loadingPercentage.text = (int)( loadingBar.value*100) + "%";
			Debug.Log ("running " + loadingBar.value);
			
			//Check if loading is Done
			if(loadingBar.value == 1)
			{	Debug.Log("DONE LOADING");
			}
		}
	}
}
