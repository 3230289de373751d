using UnityEngine;

/// <summary>
/// Whether a game pad drives the controls instead of the touch screen.
/// </summary>
public class GamePadMainController : MonoBehaviour {

	public static bool gamePadAvailable;
}
