using UnityEngine;

/// <summary>
/// Shows the "waiting for players" panel while a co-op mission holds its first stage.
/// </summary>
public class PanelWaitForPlayerController : MonoBehaviour {

	public GameObject panelWaitForPlayer;

	public void StartWaitForPlayer ()
	{
		panelWaitForPlayer.SetActive (true);
	}

	public void StopWaitForPlayer ()
	{
		panelWaitForPlayer.SetActive (false);
	}
}
