using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Raises and lowers the arrester hook: from the hook button (TouchTap "tapHook"), or ToggleHook
/// (SimLandingGear raises it with the gear). The state is animated and sent to the network.
/// </summary>
public class SimAircraftHookControl : MonoBehaviour {

	public AnimationMixer animationMixer;
	public float animationSpeed = 2f;

	public bool hookDown;

	public bool isAI;

	private StatTextManager statsText;
	private Image tapHookImage;

	void SetAIAircraft () {
		isAI = true;
	}

	void Start () {
		if (!isAI) {
			statsText = FindObjectOfType<StatTextManager> ();
			AdvancedTouchControlController advTouch = FindObjectOfType<AdvancedTouchControlController> ();
			if (advTouch) {
				advTouch.goHook = gameObject;
				advTouch.EnableTapHook (true);
				if (advTouch.buttonHook) {
					tapHookImage = advTouch.buttonHook.GetComponent<Image> ();
				}
			}
		}
		ShowState ();
	}

	void TouchTap (string source) {
		if (source == "tapHook") {
			ToggleHook ();
		}
	}

	void ToggleHook () {
		hookDown = !hookDown;
		if (animationMixer) {
			animationMixer.HookUp (hookDown, animationSpeed);
		}
		if (hookDown) {
			SendMessageUpwards ("HookDown", animationSpeed, SendMessageOptions.DontRequireReceiver);
			if (statsText) {
				statsText.AddText ("Hook down");
			}
		} else {
			SendMessageUpwards ("HookUp", animationSpeed, SendMessageOptions.DontRequireReceiver);
			if (statsText) {
				statsText.AddText ("Hook up");
			}
		}
		ShowState ();
	}

	void ShowState () {
		if (tapHookImage) {
			tapHookImage.color = hookDown ? Color.green : Color.red;
		}
	}
}
