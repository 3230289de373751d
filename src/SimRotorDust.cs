/*
 * Shows rotor downwash dust. Each frame it casts a ray down along the transform against
 * terrainMask within maxDistance. On a hit with a non-metal collider, it moves the dust emitter to
 * the hit point and scales its emission by throttle and closeness to the ground. When nothing is
 * hit, the emitter is hidden.
 */
using UnityEngine;

public class SimRotorDust : MonoBehaviour {
	
	public SimAircraftControl control;
	public float maxDistance = 40.0f;
	public float denseFactor = 1.0f;
	public LayerMask terrainMask;
	public ParticleEmitter peDustParticle;
	
	private Transform t;
	private RaycastHit hit;
	private GameObject goDustParticle;
	private Transform tDustParticle;
	
	// Use this for initialization
	void Start () {
		t = transform;		
		tDustParticle = peDustParticle.transform;
		goDustParticle = tDustParticle.gameObject;
		goDustParticle.SetActive(false);
		enabled = true;
	}
	
	// Update is called once per frame
	void Update () {		
		if (Physics.Raycast(t.position, -t.up, out hit, maxDistance, terrainMask.value))
		{
			// A metal hit leaves the emitter in whatever state it had the frame before.
			if (hit.collider.material.name != "Metal (Instance)")
			{				
				// At throttle 1 and denseFactor 1, a distance of 10 gives an emission of 4, and
				// the full 40 gives 1.
				peDustParticle.maxEmission = control.inputThrottle * denseFactor * (maxDistance / hit.distance);
				tDustParticle.position = hit.point;
				goDustParticle.SetActive(true);
			}			
		}
		else
		{
			goDustParticle.SetActive(false);
		}
	}
}
