using UnityEngine;

/// <summary>
/// The room to join when the game play scene connects.
/// </summary>
public class GameManagerNETSurvival : MonoBehaviour {

	public static string join_room_name = string.Empty;
}
