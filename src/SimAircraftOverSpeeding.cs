/*
 * Links airspeed to control handling, flutter and damage for one aircraft. Start adds a looping 3D
 * vibration sound and derives the never-exceed and control-authority speeds from the aircraft's
 * top speed. Update cuts control sensitivity as speed rises (except in easy mode), and adds random
 * flutter and vibration that grow with the fifth power of speed over never-exceed. Near that speed
 * it either warns once or randomly damages airfoils. AirframeExceedingLimit, broadcast by
 * overloaded airfoils, adds a further random chance of breaking a part off.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SimAircraftOverSpeeding : MonoBehaviour {

	public bool isAI;

	public float vne_ms;

	public float sub_vne_ms;
	public AudioClip vibrationSoundEffect;
	public AudioMixerGroup audioMixGroup;

	public float airspeed;

	public float ail_control_spd_kmh;
	public float ele_control_spd_kmh;
	public float rud_control_spd_kmh;

	private float ail_control_spd_ms;
	private float ele_control_spd_ms;
	private float rud_control_spd_ms;

	private SimAircraft simAircraft;
	private SimAircraftControl simAircraftControl;
	private AudioSource audioSource;

	private float control_surface_fluttering_effect_factor = 0.05f;

	private Transform _parent;
	private StatTextManager statsText;
	private AirfoilDamageController[] airfoilDamages;

	private bool crashed;
	private bool showText = true;

	void SetAIAircraft(){
		isAI = true;
	}

	void Awake () {

		simAircraft = GetComponent<SimAircraft>();
		
	}

	void Start () {

		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = vibrationSoundEffect;
		audioSource.spatialBlend = 1;
		audioSource.minDistance = 5;
		audioSource.maxDistance = 7;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.playOnAwake = true;
		audioSource.loop = true;
		audioSource.outputAudioMixerGroup = audioMixGroup;
		audioSource.volume = 0f;
		audioSource.Play();

		if (!isAI) {
			statsText = FindObjectOfType<StatTextManager> ();
		}

		simAircraftControl = GetComponent<SimAircraftControl>();

		// Start runs after SimAircraft.Awake has converted its top speed, so this reflects
		// topSpeed_kmh.
		vne_ms = simAircraft.topSpeed_ms;

		// Zero means unset, and each axis defaults independently to 75% of top speed, e.g. 200
		// km/h gives 150 km/h, about 41.7 m/s.
		if (ail_control_spd_kmh == 0f) {

			ail_control_spd_kmh = simAircraft.topSpeed_kmh * 0.75f;
			
		} if (ele_control_spd_kmh == 0f) {

			ele_control_spd_kmh = simAircraft.topSpeed_kmh * 0.75f;

		} if (rud_control_spd_kmh == 0f) {

			rud_control_spd_kmh = simAircraft.topSpeed_kmh * 0.75f;

		}

		ail_control_spd_ms = ail_control_spd_kmh * 0.277778f; // km/h to m/s
		ele_control_spd_ms = ele_control_spd_kmh * 0.277778f; // km/h to m/s
		rud_control_spd_ms = rud_control_spd_kmh * 0.277778f; // km/h to m/s

		// Warnings and damage begin at 90% of never-exceed.
		sub_vne_ms = vne_ms * 0.9f;

		_parent = transform.parent;

		airfoilDamages = transform.GetComponentsInChildren<AirfoilDamageController>();
	
	}

	void Update () {

		airspeed = simAircraft.fwdIndicatedAirspeed;

		float airSpeed_Normalize = airspeed / vne_ms;
		// The fifth power keeps flutter small at low speed: it is 0.03 at half never-exceed and 1
		// at never-exceed, where volume becomes 0.25 and pitch 0.5.
		float airSpeed_Normalize_pit = Mathf.Pow(airSpeed_Normalize, 5);

		if(!GlobalInput.easyFlightModel){

			// Sensitivity = 1/((v/vc)^n + 1) is exactly 0.5 at each axis's control speed. The
			// exponent (1 elevator, 8 aileron, 4 rudder) sets how sharply it falls beyond that; at
			// twice the control speed, ailerons drop to 1/257 while elevator is still 1/3.
			simAircraftControl.controlSpeedSens_Ele = 1f / (Mathf.Pow(airspeed / ele_control_spd_ms, 1f) + 1f);

			simAircraftControl.controlSpeedSens_Ail = 1f / (Mathf.Pow(airspeed / ail_control_spd_ms, 8f) + 1f);
		
			simAircraftControl.controlSpeedSens_Rud = 1f / (Mathf.Pow(airspeed / rud_control_spd_ms, 4f) + 1f);

		}

		float flut_ratio = airSpeed_Normalize_pit * control_surface_fluttering_effect_factor;

		audioSource.volume = airSpeed_Normalize_pit * 0.25f;
		audioSource.pitch = audioSource.volume * 2f;

		// Each control gets fresh noise within ±5% of the fifth-power value every frame, e.g.
		// ±0.05 at never-exceed.
		simAircraftControl.inputAil_fluttering = Random.Range(-flut_ratio, flut_ratio);
		simAircraftControl.inputEle_fluttering = Random.Range(-flut_ratio, flut_ratio);
		simAircraftControl.inputRud_fluttering = Random.Range(-flut_ratio, flut_ratio);

		// showText re-arms only once speed falls below the threshold, so the easy-mode warning
		// appears once per overspeed episode.
		if(airspeed >= sub_vne_ms) {

			if(GlobalInput.easyFlightModel){

				if(showText && statsText){
					showText = false;
					statsText.AddText("Exceeding airframe limitation");
				}

			} else if(airSpeed_Normalize > 1.01f && Random.Range(1, 75) == 50){

				// Damage needs speed more than 1% above never-exceed and a 1-in-74 chance per
				// frame, since Random.Range(1, 75) yields 1–74. With damage controllers present,
				// two independently picked airfoils (possibly the same one) receive surface damage
				// and break-away; otherwise the parent gets random damage messages.
				if(airfoilDamages.Length > 0){
					airfoilDamages[Random.Range(0, airfoilDamages.Length)].BroadcastMessage("ForceDamageControlSurface", false, SendMessageOptions.DontRequireReceiver);
					airfoilDamages[Random.Range(0, airfoilDamages.Length)].BroadcastMessage("BreakAway", false, SendMessageOptions.DontRequireReceiver);
				}else{
					_parent.BroadcastMessage("RandomControlSurfaceDamage", SendMessageOptions.DontRequireReceiver);
					_parent.BroadcastMessage("RandomPlaneDamage", SendMessageOptions.DontRequireReceiver);
				}

			}

		} else {
			showText = true;
		}

	}

	void AirframeExceedingLimit(){

		// Random.Range(1, 51) yields 1–50, so each broadcast has a 1-in-50 chance to break off one
		// random airfoil.
		if(Random.Range(1, 51) == 25){

			if(airfoilDamages.Length > 0){
				airfoilDamages[Random.Range(0, airfoilDamages.Length)].BroadcastMessage("BreakAway", false, SendMessageOptions.DontRequireReceiver);
			}else{
				_parent.BroadcastMessage("RandomPlaneDamage", SendMessageOptions.DontRequireReceiver);
			}

		}

	}

}
