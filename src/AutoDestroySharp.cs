using UnityEngine;

public class AutoDestroySharp : MonoBehaviour {
	
	public float time;
	
	// Update is called once per frame
	void Update () {
		time -= Time.deltaTime;
		// Destroys once time goes below zero; zero or negative destroys on the first frame.
		if(time < 0) {
			Destroy(this.gameObject);
		}
	}
}
