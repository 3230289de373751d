/*
 * Shows the local aircraft's health percent on the touch HUD, refreshed once per second from
 * SimDamagablePart.health_percent. AI aircraft, and sessions with damage or its indicator off,
 * never start the updates.
 */
using UnityEngine;

public class SimDamageDisplay : MonoBehaviour
{
    public SimDamagablePart damagablePart;
    public bool isAI = false;

    public AdvancedTouchControlController aircraftControlInput;
    private void SetAIAircraft()
    {
        isAI = true;
    }

    void Start()
    {
        if (isAI)
        {
            return;
        }


        if (GlobalNetwork.isNoDamage || GlobalNetwork.isNoDamageIndicator)
        {
        }
        else
        {
            InvokeRepeating("SlowUpdate", 1f, 1f);
        }
    }

    void SlowUpdate()
    {
        if (aircraftControlInput)
        {
            // Negative percentages show as 0%.
            aircraftControlInput.textHealthPercent.text = Mathf.Max(damagablePart.health_percent, 0) + "%";
        }
        else
        {
            aircraftControlInput = FindObjectOfType<AdvancedTouchControlController>();
        }
    }
}
