using UnityEngine;

/// <summary>
/// One colour that follows the time of day (GlobalDayNight): the dawn, noon, dusk or night colour
/// of the present phase is the target, and color eases toward it. SetTargetColor re-reads the
/// clock; it is also re-read every updatePeriod seconds.
/// </summary>
public class GenericDayNightColorController : MonoBehaviour {

	public Color colorDawn = new Color (1f, 0.6f, 0.4f);
	public Color colorNoon = Color.white;
	public Color colorDusk = new Color (1f, 0.5f, 0.3f);
	public Color colorNight = new Color (0.1f, 0.1f, 0.25f);

	public Color color = Color.white;
	public float changeSpeed = 0.1f;
	public float updatePeriod = 10f;

	private Color targetColor = Color.white;

	void Start () {
		SetTargetColor ();
		color = targetColor;
		InvokeRepeating ("SetTargetColor", updatePeriod, updatePeriod);
	}

	public void SetTargetColor () {
		float t = GlobalDayNight.timeOfDay;
		if (t >= GlobalDayNight.timeDawn_start && t < GlobalDayNight.timeNoon_start) {
			targetColor = colorDawn;
		} else if (t >= GlobalDayNight.timeNoon_start && t < GlobalDayNight.timeDusk_start) {
			targetColor = colorNoon;
		} else if (t >= GlobalDayNight.timeDusk_start && t < GlobalDayNight.timeNight_start) {
			targetColor = colorDusk;
		} else {
			targetColor = colorNight;
		}
	}

	void Update () {
		color = Color.Lerp (color, targetColor, Time.deltaTime * changeSpeed);
	}
}
