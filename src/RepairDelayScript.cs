/*
 * Shows a countdown panel for a given number of seconds, then broadcasts RePair to the object
 * tagged Player. The static repairing flag stays true while the countdown runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepairDelayScript : MonoBehaviour
{
	public static bool repairing = false;
	public GameObject repairDelayPanel;
	public Text txtDesc;
	public int counter;

	void Awake()
	{
		repairDelayPanel.SetActive (false);
		txtDesc.text = string.Empty;
	}

	public void StartRepairDelay(int delay)
	{
		repairDelayPanel.SetActive (true);
		counter = delay;
		// With a delay of 3, ticks show 2 and 1, and the third tick, three seconds in, broadcasts
		// RePair.
		InvokeRepeating("DelayUpdate", 1, 1);
		repairing = true;
	}
	
	public void StopRepair(){
		counter = 0;
	}
	
	void DelayUpdate()
	{
		counter--;
		if (counter <= 0) {
			CancelInvoke("DelayUpdate");
			GameObject go = GameObject.FindGameObjectWithTag("Player");
			if(go)
				go.BroadcastMessage("RePair",SendMessageOptions.DontRequireReceiver);
			
			repairDelayPanel.SetActive (false);
			repairing = false;
		} else {
			txtDesc.text = "Repairing\n" + counter.ToString();
		}
	}
}
