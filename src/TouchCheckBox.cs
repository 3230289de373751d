using UnityEngine;

public class TouchCheckBox : MonoBehaviour {
	public bool state = false;
	
	/// <summary>
	/// The message carries the sender's name, so only a tap from a receiver named like this object
	/// toggles it.
	/// </summary>
	void TouchTap(string source) {
		if(source == this.gameObject.name) {
			state = !state;
		}
	}	
	
	// Update is called once per frame
	void Update () {		
		GetComponent<Renderer>().enabled = state;
	}
}
