/*
 * Marks this spawn spot as usable only while its team owns a listed base, checked two seconds
 * after the coroutine starts, taking IDs in order and stopping at the first one the team owns.
 */
using UnityEngine;
using System.Collections;

public class SpawnLocation : MonoBehaviour
{
	public AircraftInfo.AircraftType spawnType;
	public string locationName = "Location Name";
	public string spawnSpotNamePrefix = string.Empty;
	public string ownerHealthText;
	public bool hideFromMap;
	public int team_id = 1;
	public bool isAct = true;
	public int[] owner_condition_bases_id;
	public BaseManagement[] bases;

	private void SetOwnerHealth(string str)
	{
		this.ownerHealthText = str;
	}

	IEnumerator OnBaseChangeOnwer()
	{
		yield return new WaitForSeconds(2f);
		foreach(int id in owner_condition_bases_id)
		{
			if(CheckConditionalBase(id))
				break;			
		}
	}

	bool CheckConditionalBase(int owner_condition_base_id)
	{
		// Searches the scene again on each call, so the bases array always reflects the latest
		// lookup.
		bases = FindObjectsOfType<BaseManagement>();
		foreach(BaseManagement Base in bases)
		{
			if(Base.gameObject.activeSelf)
			if(Base.baseID == owner_condition_base_id)
			{
				if(team_id == Base.ownerTeamID)
				{
					isAct = true;
					return true;
				}
				else
				{
					// The caller still tries later IDs after this. If no ID matches an active
					// base, isAct keeps its earlier value.
					isAct = false;
					return false;
				}
			}
		}
		return false;
	}
}
