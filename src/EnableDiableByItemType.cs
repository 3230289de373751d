/*
 * On enable, hides every target object, then finds the scene's AircraftInfo and shows the target
 * whose index matches the first listed type equal to that aircraft's type. It also broadcasts
 * QueryStats with 3 to the shown target.
 */
using UnityEngine;

public class EnableDiableByItemType : MonoBehaviour
{
    public GameObject[] goTargets;
    public AircraftInfo.AircraftType[] types;

    void OnEnable()
    {
        foreach (GameObject eachObject in goTargets)
        {
            eachObject.SetActive(false);
        }

        AircraftInfo info = FindObjectOfType<AircraftInfo>();
        if (info)
        {
            for (int i = 0; i < types.Length; i++)
            {
                if (info.type.ToString() == types[i].ToString())
                {
                    // goTargets and types are parallel arrays, so goTargets needs at least as many
                    // entries as types, and the first match ends the search.
                    goTargets[i].SetActive(true);
                    goTargets[i].BroadcastMessage("QueryStats", 3f, SendMessageOptions.DontRequireReceiver);
                    return;
                }
            }
        }
    }
}
