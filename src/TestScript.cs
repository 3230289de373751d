/*
 * Logs the layer mask's integer value once at start; Update is empty.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {
	public LayerMask layer;

	void Start () {
		Debug.Log(layer.value);
	}
	
	void Update () {
	
	}
}
