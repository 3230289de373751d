/*
 * Draws the gunsight texture over the screen point of tGunAim during OnGUI, only while the camera
 * manager's index is 1 and the static isActive flag is set. In Realistic difficulty, the component
 * removes itself in Start.
 */
using UnityEngine;

public class GunsightController : MonoBehaviour {

	public Transform tGunAim;
	public Texture2D textureGunsight;
	public float textureWidth = 32;
	public float textureHeight = 32;
	private Vector3 extHUDpos;
	private float x;
	private float y;

	private int cameraDisplayIndex = 1;

	private CameraManager camManager;
	
	
	/// <summary>
	/// Static, so one flag is shared by every instance. Each Start sets it back to true.
	/// </summary>
	public static bool isActive = true;



	void Start () {
	
		camManager = (CameraManager)FindObjectOfType(typeof(CameraManager));
		isActive = true;
		if(GlobalGamePlayInterface.gameDiffMode == GlobalGamePlayInterface.GameDiffMode.Realistic) {
			Destroy(GetComponent<GunsightController>());
		}
	}
	
	void OnGUI () {
		if(!isActive)
			return;
		
		if(camManager.index == cameraDisplayIndex)
			DrawGunsight();
	}
	
	void DrawGunsight () {
		extHUDpos = Camera.main.WorldToViewportPoint(tGunAim.position);

		// z >= 0 keeps points in front of the camera. The 0.1 to 0.9 band hides the sight near the
		// screen edges.
		if (extHUDpos.z >= 0 && extHUDpos.x >= 0.1f && extHUDpos.x <= 0.9f && extHUDpos.y >= 0.1f && extHUDpos.y <= 0.9f) {
			x = extHUDpos.x * Screen.width;
			// Viewport y grows upward and GUI y grows downward, so the value is flipped. For
			// example, viewport (0.5, 0.25) on an 800×600 screen gives (400, 450), and the texture
			// is centred there.
			y = Screen.height - extHUDpos.y * Screen.height;
			
			if(textureGunsight)
				GUI.DrawTexture (new Rect (x - textureWidth / 2, y - textureHeight / 2, textureWidth, textureHeight), textureGunsight);
			
		}
	}
	
	void PilotEjected () {
		gameObject.SetActive(false);
	}
	
}
