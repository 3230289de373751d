using UnityEngine;

/// <summary>
/// The builder of game events on the web back end; act is off while a co-op mission runs.
/// </summary>
public class GameEventCreatorScript : MonoBehaviour {

	public bool act = true;

	public WWW GameEventDataRemove (string roomid)
	{
		string url = System.Uri.EscapeUriString (VelnodexCloudAPI.URL + "GameEvent/Remove.php" + "?roomid=" + roomid);
		return new WWW (url);
	}
}
