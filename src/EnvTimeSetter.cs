/*
 * Five seconds after start, sets the found SunMoonController's clock to the chosen hour and minute
 * with the given time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnvTimeSetter : MonoBehaviour
{
    public int start_hour = 0;
    public int start_min = 0;

    SunMoonController sunMoonController;

    public float timeScale = 0.5f;

	void Start ()
    {
        // Only the first controller found is used; LateStart relies on it.
        sunMoonController = FindObjectOfType<SunMoonController>();

        Invoke("LateStart", 5.0f);
	}

    void LateStart()
    {
        // on met à l'heure de l'affichage
        sunMoonController.SetTime(start_hour, start_min, timeScale, true);
    }
}
