/*
 * On click, hands its MC_MissionInfo to the mission creation panel if one is found, has that panel
 * save the choice, then hides the active mission selection panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class roomItemMissionPanelController : MonoBehaviour
{
    public Text txtText;
    public MC_MissionInfo missionInfo;

    public void ItemClick()
    {
        if (missionInfo)
        {
            CreateMissionPanelController createMissionPanel = FindObjectOfType<CreateMissionPanelController>();
            if (createMissionPanel)
            {
                createMissionPanel.currentMissionInfo = missionInfo;
                createMissionPanel.SaveMissionSelected();
            }
            FindObjectOfType<SelectMissionPanelController>().gameObject.SetActive(false);
        }
    }
}
