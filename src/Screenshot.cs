/*
 * Holds a UI camera, HUD objects and a private player reference; defines no behaviour.
 */
using UnityEngine;


public class ScreenShot : MonoBehaviour {
	public Camera uiCamera;
	public GameObject[] goHUDs;
	private GameObject player;
}
