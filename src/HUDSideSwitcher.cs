/*
 * Points two HUD highlight components at the layer masks for the player's side. With the no-HUD
 * flag set, both components are destroyed at start. Otherwise, every three seconds after a
 * five-second delay, the side is copied from Global.playerSide and the two masks are set to match
 * it.
 */
using UnityEngine;

public class HUDSideSwitcher : MonoBehaviour {

	public int playerSide;
	public HUDHightLightScript friendlyHiLight;
	public HUDHightLightScript enemyHiLight;
	public LayerMask USAlayer;
	public LayerMask NVAlayer;

	void Start () {
		if(GlobalNetwork.isNoHUD)
		{
			Destroy(friendlyHiLight);
			Destroy(enemyHiLight);
			
		}
		else
		{
			InvokeRepeating("SlowUpdate",5f,3f);
		}
	}
	
	void SlowUpdate()
	{
		playerSide = Global.playerSide;
		// Side 1 treats the USA layer as friendly and side 2 swaps the masks; any other side value
		// leaves the previous masks in place.
		if(Global.playerSide == 1)
		{
			friendlyHiLight.layerMask = USAlayer;
			enemyHiLight.layerMask = NVAlayer;
		}
		else if(Global.playerSide == 2)
		{
			friendlyHiLight.layerMask =NVAlayer;
			enemyHiLight.layerMask =USAlayer;
		}
	}
}
