/*
 * Shows a count in a UI text that rises by one each second, starting one second after enabling.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterText : MonoBehaviour
{

    public Text txtCounter;

    private int counter = 0;

    // Use this for initialization
    void OnEnable()
    {
        counter = 0;
        InvokeRepeating("SlowUpdate", 1.0f, 1.0f);
    }

    void SlowUpdate()
    {
        txtCounter.text = counter.ToString();
        counter++;
        // Wraps after 999, so the text shows 0 through 999.
        if (counter >= 1000)
            counter = 0;
    }
}
