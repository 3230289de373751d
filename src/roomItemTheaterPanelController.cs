/*
 * Sends its itemID up so SelectMissionPanelController lists that theater's missions.
 */
using UnityEngine;
using UnityEngine.UI;

public class roomItemTheaterPanelController : MonoBehaviour
{
    public Text txtText;

    public int itemID;

    public void ItemSelect()
    {
        SendMessageUpwards("ItemTheaterSelect",itemID);
    }
}
