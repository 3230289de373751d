using UnityEngine;

/// <summary>
/// While true, the menu's camera stays still (a panel over it takes the touches).
/// </summary>
public class DisableCameraMovement : MonoBehaviour {

	public static bool disableCameraMovement;
}
