/*
 * Loads the scene named intro three seconds after this object starts.
 */
using UnityEngine;

public class LoadIntroScene : MonoBehaviour {

	void Start(){
		Invoke("SlowStart",3);
	}
	
	void SlowStart(){
		Application.LoadLevel("intro");
	}
}
