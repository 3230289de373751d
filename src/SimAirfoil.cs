/*
 * Applies lift and drag for one wing surface each physics step, once lift and drag tables have
 * been supplied through setCl and setCd. RunSim adds the yaw-rate effect of the wing's side offset
 * to the aircraft airspeed and derives angle of attack from trim, control input and damage. It
 * then interpolates the coefficients and applies the combined force at the wing's position. Update
 * compares that force with a G-based limit and broadcasts AirframeExceedingLimit when it is
 * exceeded; AI wings skip both steps on non-master clients.
 */
using UnityEngine;

public class SimAirfoil : MonoBehaviour {
	
	public SimAircraft aircraft;
	public SimAtmosphere atmosphere;

	public float flaps_damage = 1f;

	public float control_damage = 1f;

	public float flap_constant;
	public float spoiler_constant;

	public float wingArea = 0.805f;

	public float alpha_trim;
	public float alpha_control;
	public float alpha;

	public float controlTab;

	public float easyLiftFactor = 1.0f;

	public float lift;
	public float drag;

	private Vector3 liftVector;
	private Vector3 dragVector;

	public bool isEnableGroundEffect = true;
	public float GroundEffectFactor = 0.001f;

	private Transform t;

	public float fwdFuseAir;
	public float fwdWingAir;
	public float upWingAir;

	private Vector3 vFuseAir;
	private Vector3 vWingAir;

	private Rigidbody rigid;

	private float cl;
	private float cd;

	public float airframe_max_force;
	public float total_lift_drag_force;
	private Vector3 total_lift_drag_vector_force;

	public bool reverseLiftVector;
	public bool noNegativeLift;
	private float maxAlpha = 22f;

	public float groundEffect;

	public bool isAI;

	private float[] Cd;
	private float[] Cl;

	void Start () {

		t = transform;
		rigid = aircraft.myRigid;
		// Mass × 9.81 × G limit: 1000 kg at 12 G gives about 117,720 N.
		airframe_max_force = rigid.mass * 9.81f * aircraft.airfoil_G_limit;
	
	}

	void SetAIAircraft(){
		isAI = true;
	}
	
	void FixedUpdate () {

		if (isAI && !PhotonNetwork.isMasterClient) {
			return;
		}

		if (Cl != null && Cd != null) {

			RunSim();

		}

	}

	void RunSim(){
		// velocity of wing
		vFuseAir = aircraft.vFuseAirSpeed;
		vWingAir = t.InverseTransformDirection(vFuseAir);
		// Yaw rate times the negated side offset speeds up one wing and slows the other in a turn;
		// negative results clamp to zero.
		fwdWingAir = vWingAir.z + t.InverseTransformDirection(rigid.angularVelocity).y * -t.localPosition.x  * 1.0f;
		if (fwdWingAir < 0f)
			fwdWingAir = 0f;
		
		upWingAir = vWingAir.y;
		
		// angle of attack
		alpha = -Mathf.Atan2(upWingAir, fwdWingAir) * Mathf.Rad2Deg - (alpha_control * control_damage + alpha_trim);

		groundEffect = 0f;

		cl = getCl(alpha) + flap_constant * flaps_damage - spoiler_constant * 0.15f + aircraft.airfoils_cl_offset + groundEffect - controlTab * control_damage;

		// Lift uses only forward wing speed squared, while drag below uses the full airspeed
		// squared.
		lift = 0.5f * cl * atmosphere.density * fwdWingAir * fwdWingAir * wingArea * easyLiftFactor;
		// The lift direction is perpendicular to both the airflow and the wing's right axis.
		liftVector = Vector3.Cross(vFuseAir, t.right).normalized * lift;

		if (reverseLiftVector) {
		
			liftVector = -liftVector;
		
		}

		cd = getCd(alpha) + Mathf.Abs(flap_constant * flaps_damage) + spoiler_constant * 1.0f + aircraft.airfoils_cd_offset;
		drag = 0.5f * cd * atmosphere.density * vFuseAir.sqrMagnitude * wingArea;

		if (noNegativeLift && lift <= 0f) {
		
			lift = 0f;
			liftVector = Vector3.zero;
			drag = 0f;
		
		}

		dragVector = -vFuseAir.normalized * drag;
		
		total_lift_drag_vector_force = liftVector + dragVector;
				
		rigid.AddForceAtPosition(total_lift_drag_vector_force, t.position);
		
	}
	
	void Update () {

		if (isAI && !PhotonNetwork.isMasterClient) {
			return;
		}

		total_lift_drag_force = total_lift_drag_vector_force.magnitude;
		
		if (total_lift_drag_force >= airframe_max_force) {
			
			rigid.BroadcastMessage("AirframeExceedingLimit", SendMessageOptions.DontRequireReceiver);
			
		}
		
	}
	
	void OnDestroy () {

		aircraft.AircraftInStable ();

	}
	
	void OnDisable () {

		if (aircraft.myRigid.name.ToLower().Contains ("downed")) {
			aircraft.AircraftInStable ();
		}

	}

	float lookUp(int index, float[] data){
		
		// Tables are offset by 23, so entry 0 is alpha −23°; with alpha clamped to ±22 the lookups
		// reach entries 0 to 45, so a table needs at least 46 values.
		return data [index+23];
		
	}
	
	float getPoint(float alpha, float[] data){
		
		// Interpolates between whole degrees: alpha 5.3 gives data(5) + 0.3·(data(6) − data(5)).
		float AL1 = Mathf.CeilToInt(alpha) - 1; 
		float AL2 = Mathf.CeilToInt(alpha);
		
		float p = lookUp ((int)AL1, data);
		float q = lookUp ((int)AL2, data);
		float m = q - p; 
		float c = p - m * AL1; 
		
		float predicted_value = m * alpha + c;
		
		return predicted_value;
	}

	public void setCd(float[] cd){

		Cd = cd;

	}

	public void setCl(float[] cl){

		Cl = cl;

	}

	public void setEasyLiftFactor(float f){

		easyLiftFactor = f;

	}

	float getCl( float alpha){

		if(alpha > maxAlpha){
			alpha = maxAlpha;
		}
		if(alpha < -maxAlpha){
			alpha = -maxAlpha;
		}
		
		return getPoint(alpha, Cl);
	}
	
	float getCd( float alpha){
		
		if(alpha > maxAlpha){
			alpha = maxAlpha;
		}
		if(alpha < -maxAlpha){
			alpha = -maxAlpha;
		}
		
		return getPoint (alpha, Cd);

	}

}
