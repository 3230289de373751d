/*
 * Activates the objects in gameObjects one at a time, every delay seconds, and deactivates the
 * previous one. The last object stays active and the chain stops.
 */
using UnityEngine;

public class MeshAnimation : MonoBehaviour {

	public GameObject[] gameObjects;
	public float delay = 2.0f;

	int i;

	void Start(){
		Invoke("NextAnimate",delay);

	}

	void NextAnimate(){

		if (i < gameObjects.Length){
			
			if (i-1 >= 0) gameObjects[i-1].SetActive(false);
			
			gameObjects[i].SetActive(true);

			Invoke("NextAnimate",delay);
		}
		i++;

	}

}
