/*
 * Drives a two-step mission picker. Start fills the theater list with one item for each entry in
 * theaters, tagging each item with its array index. When an item sends ItemTheaterSelect back up,
 * the mission list is rebuilt from that theater object's children, and each listed mission carries
 * its MC_MissionInfo on to the click handler.
 */
using UnityEngine;

public class SelectMissionPanelController : MonoBehaviour
{
    public GameObject[] theaters; //doing this only for MA mission
    public GameObject theaterItemPanelPrefab;
    public GameObject missionItemPanelPrefab;

    public Transform tViewTheaterContent;
    public Transform tViewMissionContent;

    void Start()
    {
        for(int i=0; i < tViewTheaterContent.childCount; i++)
        {
            Destroy(tViewTheaterContent.GetChild(i).gameObject);
        }

        for(int i=0; i < theaters.Length; i++)
        {
            GameObject _item = Instantiate(theaterItemPanelPrefab);

            _item.transform.parent = tViewTheaterContent;
            _item.GetComponent<roomItemTheaterPanelController>().txtText.text = theaters[i].name;
            _item.GetComponent<roomItemTheaterPanelController>().itemID = i;
            _item.SetActive(true);
        }
    }

    void ItemTheaterSelect(int item_id)
    {

        for(int i=0; i < tViewMissionContent.childCount; i++)
        {
            Destroy(tViewMissionContent.GetChild(i).gameObject);
        }

        for(int i=0; i < theaters[item_id].transform.childCount; i++)
        {
            // Only active children are listed, so deactivating a mission object hides it without
            // removing it.
            if(theaters[item_id].transform.GetChild(i).gameObject.activeSelf)
            {
                GameObject _item = Instantiate(missionItemPanelPrefab);

                _item.transform.parent = tViewMissionContent;
                // This reads MC_MissionInfo's own name field, which hides the object name, so the
                // list shows the authored title rather than the GameObject name.
                _item.GetComponent<roomItemMissionPanelController>().txtText.text = theaters[item_id].transform.GetChild(i).GetComponent<MC_MissionInfo>().name;
                _item.GetComponent<roomItemMissionPanelController>().missionInfo = theaters[item_id].transform.GetChild(i).GetComponent<MC_MissionInfo>();

                _item.SetActive(true);
            }           
        }
    }
}
