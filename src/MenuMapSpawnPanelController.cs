using UnityEngine;

/// <summary>
/// The spawn button of the map spawn panel: asks the network game manager to spawn the player.
/// </summary>
public class MenuMapSpawnPanelController : MonoBehaviour {

	public void btnRespawn (int spawnIndex)
	{
		FindObjectOfType<GameManagerNET> ().RestartGameNow ();
	}
}
