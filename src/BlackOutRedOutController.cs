using UnityEngine;


/// <summary>
/// Darkens the view at high positive g and tints it red at negative g, scaling the overlay and
/// feeding its alpha to the audio volume.
/// </summary>
public class BlackOutRedOutController : MonoBehaviour {
	public Renderer renderer3;
	public Renderer renderer1;

	public float maxG = 0f;

	public float alfa = 0f;
	public float maxAlfa = 0f;

	public float redOut = 0f;
	public float maxRedOut = 0f;

	public float gLoad = 0;

	public GameObject player;

	float maxNegG = 1;		//-1g

	public static bool showHUD = true;

	bool addG;

	float gSenseFactor = 0.1f;

	AudioSource audioSource;

	void Awake() {

		if (GlobalNetwork.isNoBlackOut) {
			transform.parent.gameObject.SetActive(false);
		}
	}

	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();
		// The threshold is 1.25 times the profile limit. If the profile limit is 0, it falls back
		// to 2.5.
		maxG = GlobalPilotProfile.profileMaxG *1.25f;
		if (maxG == 0f) maxG = 2.5f;
		audioSource.volume = 0.0f;
		audioSource.mute = false;
	}

	// Update is called once per frame
	void Update () {

		// Until a Player exists, all effect state is zeroed, so a respawn starts with a clear view
		// and no sound.
		if (player == null) {

			player = GameObject.FindGameObjectWithTag("Player");
			renderer1.enabled = false;	//Bug fix weird black line shown in Prometheus - F22 after crash respawn
			audioSource.volume = 0.0f;	//Avoid the red out sound if sudden respawn
			GlobalGameSession.gLoad = 0f; //There is a chance the script instanced before FDU.cs, therefore check in Update();
			redOut = 0f;
			alfa = 0f;

			return;
		}

		audioSource.volume = alfa;

		gLoad = GlobalGameSession.gLoad;

		if (gLoad >= maxG) {
			maxAlfa = 1f;
			maxRedOut = 0f;

			// A g gain is added and saved once for each entry above maxG, and only while maxG is 9
			// or less. Dropping below maxG re-arms it.
			if (!addG && maxG <= 9f) {
				addG = true;
				GlobalGameSession.gGain += GlobalPilotProfile.gGainFactor;
				GlobalGameSession.save();
			}

		} else
		if(gLoad < -maxNegG) {
			maxAlfa = 1f;
			maxRedOut = 1f;
			addG = false;

		} else {
			maxAlfa = 0f;
			maxRedOut = 0f;
			addG = false;
		}

		// The step is about deltaTime × 0.1 per frame. At 60 fps that is about 0.0017, so the
		// effect builds slowly.
		redOut = Mathf.Lerp(redOut, maxRedOut, (Time.deltaTime * gSenseFactor));	//Delta time increase factor is needed here, based on delta time.

		//Hack the buggy white line due black damage image shows up
		if (alfa > 0.1f) {
			renderer1.enabled = true;
		} else {
			renderer1.enabled = false;
		}

        // The HUD is hidden once the blackout alpha passes 0.7.
        if (alfa > 0.7f)
            showHUD = false;
        else
            showHUD = true;

		alfa = Mathf.Lerp(alfa, maxAlfa, (Time.deltaTime * gSenseFactor));
		// The overlay shrinks as alfa rises but never below 0.3. For example, alfa 0.5 gives a
		// scale of 0.5.
		float scale = Mathf.Max(1.0f - alfa, 0.3f);
		transform.localScale = new Vector3(scale, scale, scale);
		Color renderColor = new Color(redOut, 0, 0, alfa);
		renderer1.material.SetColor ("_Color", renderColor);
		renderer3.material.SetColor ("_Color", renderColor);
	}

}
