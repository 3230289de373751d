/*
 * Every half second, enables the projector shadow only while realtime shadows are off, the
 * aircraft is at or below maxShadowAGL, and act is true. The turn-off and turn-on messages set
 * act, and Explode deactivates the whole object.
 */
using UnityEngine;

public class ShadowManager : MonoBehaviour {

	public SimAircraft simAircraft;
	public Projector shadowProjector;

	private Transform t;
	public float maxShadowAGL = 10f;
	private bool act = true;	// for act control from airframeDestroy

	void Start () {
		InvokeRepeating("SlowUpdate", 0, 0.5f);

		shadowProjector.ignoreLayers = -273;
	}

	void SlowUpdate()
	{
		if (GlobalGraphics.realtimeShadow == 1)
		{
			shadowProjector.enabled = false;
		}
		else
		{
			// Above maxShadowAGL the projector is hidden whatever act says.
			if (simAircraft.altitudeAGL > maxShadowAGL)
			{
				shadowProjector.enabled = false;
			}
			else if (act)
			{
				shadowProjector.enabled = true;
			}
		}
	}

	void Explode()
	{
		gameObject.SetActive(false);
	}

	void TurnOffFakeShadow()
	{
		// Clearing act keeps SlowUpdate from switching the projector back on at low altitude.
		act = false;
		shadowProjector.enabled = false;
	}

	void TurnOnFakeShadow()
	{
		act = true;
		shadowProjector.enabled = true;
	}
}
