/*
 * On start, spawns the prefab as a child of this object at zero local position and rotation,
 * scaled uniformly by localScale.
 */
using UnityEngine;

public class LoadPrefabOnStart : MonoBehaviour {

	public GameObject prefab;
	public float localScale = 1.2f;


	void Start(){
		GameObject go = Instantiate(prefab);
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;
		
		go.transform.localScale = new Vector3(localScale,localScale,localScale); 
	
	
	}

}
