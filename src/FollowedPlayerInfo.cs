/*
 * Holds the button, remove button and name text for one followed-player entry.
 */
using UnityEngine;

public class FollowedPlayerInfo : MonoBehaviour {
	public UnityEngine.UI.Button playerButton;
	public UnityEngine.UI.Button removePlayer;
	public UnityEngine.UI.Text playerName;
}
