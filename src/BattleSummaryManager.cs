/*
 * Shows the battle summary panel one second after start when the session's summary flag is set,
 * blocking clicks from Awake onward and setting the Playfab library's prevent-download flag.
 */
using UnityEngine;

public class BattleSummaryManager : MonoBehaviour
{
    public GameObject UnClickablePanel;
    public GlobalGameSession summaryPanel;

    void Awake()
    {
        if (GlobalGameSession.displaySummaryPanel)
        {
            PlayfabSOLMENIXLib.prevent_download_data = true;
            UnClickablePanel.SetActive(true);
        }
    }

    void Start()
    {
        // Invoke looks up SlowStart by name, so renaming that method silently breaks this delayed
        // call.
        Invoke("SlowStart", 1f);
    }

    void SlowStart()
    {
        GlobalGameSession.load();
        if (GlobalGameSession.displaySummaryPanel)
        {
            UnClickablePanel.SetActive(true);
            summaryPanel.gameObject.SetActive(true);
        }
    }
}
