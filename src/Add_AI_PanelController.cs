/*
 * Builds a pickable list of AI aircraft for one side, shows only the country and type filter
 * buttons that the listed units need, and passes the chosen unit and quantity to
 * InstantDogfightPanelController. load_Allies_Unit or load_Axis_Unit must run first, because they
 * set the mode that add_AI_Unit reads to decide the side. Filtering works by reactivating every
 * list item and then broadcasting "ApplyFilter" to them, so each item decides for itself whether
 * to stay visible.
 */
using UnityEngine;

public class Add_AI_PanelController : MonoBehaviour
{
	public InstantDogfightPanelController instantDogfightController;
	
	public AIUnitLib.AIUnit[] side1_Units;
	public AIUnitLib.AIUnit[] side2_Units;
	

	public GameObject item_prefab;
	
	public Transform tContent;
	
	public GameObject btnUSA;
	public GameObject btnUK;
	public GameObject btnSOVIET;
	public GameObject btnNAZI;
	public GameObject btnJAP;
	
	public GameObject btnFighter;
	public GameObject btnBomber;
	
	/// <summary>
	/// Holds "allies" or "axis" after a load; with any other value add_AI_Unit adds nothing but
	/// still closes the panel.
	/// </summary>
	private string mode = string.Empty;
	private string lastCountryFilter = string.Empty;

	void ResetFilters ()
	{
		// Every filter button starts hidden; load_Units turns on only those matching a loaded
		// unit's country or type.
		btnUSA.SetActive (false);
		btnUK.SetActive (false);
		btnSOVIET.SetActive (false);
		btnNAZI.SetActive (false);
		btnJAP.SetActive (false);
		btnFighter.SetActive (false);
		btnBomber.SetActive (false);
		lastCountryFilter = string.Empty;
	}
	
	public void btnFilter_Country_Click (string strFilter)
	{
		lastCountryFilter = strFilter;
		
		// Reactivating all items clears any earlier filter, so an empty filter string simply shows
		// the whole list.
		for (int i = 0; i < tContent.childCount; i++) {
			Transform tAC = tContent.GetChild (i);
			tAC.gameObject.SetActive (true);
		}
		if (strFilter == string.Empty)
			return;
		
		tContent.BroadcastMessage ("ApplyFilter", strFilter);	
	}
	
	public void btnFilter_Type_Click (string strFilter)
	{
		if (strFilter == string.Empty)
			return;
		// Reapplying the remembered country filter first resets the items, so a type filter
		// combines with the last country only and never stacks on an earlier type filter.
		btnFilter_Country_Click (lastCountryFilter);
		tContent.BroadcastMessage ("ApplyFilter", strFilter);
	}
	
	public void load_Allies_Unit ()
	{
		
		ResetFilters ();
		mode = "allies";
		load_Units (side1_Units);
	}

	public void load_Axis_Unit ()
	{
		ResetFilters ();
		mode = "axis";
		load_Units (side2_Units);
	}
	
	public void add_AI_Unit (AIUnitLib.AIUnit unit, int quantity)
	{
		// Example with a cap of 20: 18 already queued plus quantity 3 gives 21 and is refused; the
		// panel closes only when the list is exactly full.
		if (InstantDogfightPanelController.Count_Total_ai () + quantity > InstantDogfightPanelController.max_total_num_allow) {
			SendMessageUpwards (MessageBoxCaller.MessageBox_Color, Color.red);
			SendMessageUpwards (MessageBoxCaller.MessageBox_Text, "Sorry!\nTotal number of AI cannot be more than: " + InstantDogfightPanelController.max_total_num_allow.ToString ());
			SendMessageUpwards (MessageBoxCaller.MessageBoxOKNoReturn);		
			if (InstantDogfightPanelController.Count_Total_ai () == InstantDogfightPanelController.max_total_num_allow) {
				gameObject.SetActive (false);
			}
		} else {		
			if (mode == "allies") {
				instantDogfightController.AddNewAISpawn (true, unit, quantity);
			} else if (mode == "axis") {
				instantDogfightController.AddNewAISpawn (false, unit, quantity);
			}
			gameObject.SetActive (false);
		}
	}
	
	void load_Units (AIUnitLib.AIUnit[] units)
	{
		// Destroy takes effect at the end of the frame, so the children stay in place during this
		// loop and indexing by i remains valid.
		for (int i = 0; i < tContent.childCount; i++)
			Destroy (tContent.GetChild (i).gameObject);
		
		foreach (var unit in units) {
			GameObject itemObj = Instantiate (item_prefab) as GameObject;
			// Assigning transform.parent keeps the world scale, so localScale is reset to 1
			// afterwards to fit the list layout.
			itemObj.transform.parent = tContent;
	
			itemObj.GetComponent<AIUnitItemController> ().unitItemName.text = AircraftLockUnlock.GetPlayerDisplayName (unit.ToString ());
			itemObj.GetComponent<AIUnitItemController> ().unit = unit;
			itemObj.GetComponent<AIUnitItemController> ().type = AIUnitLib.GetUnitType (unit.ToString ());
			itemObj.GetComponent<AIUnitItemController> ().country = AIUnitLib.GetUnitCountry (unit.ToString ());
			itemObj.transform.localScale = new Vector3 (1, 1, 1);
			itemObj.SetActive (true);
			
			// Only these country strings from AIUnitLib reveal a button; any other value leaves
			// all country buttons as they are.
			switch (AIUnitLib.GetUnitCountry (unit.ToString ())) {
			case "US":
				btnUSA.SetActive (true);
				break;
			case "UK":
				btnUK.SetActive (true);
				break;
			case "SOVIET":
				btnSOVIET.SetActive (true);
				break;
			case "NAZI":
				btnNAZI.SetActive (true);
				break;
			case "JAPAN":
				btnJAP.SetActive (true);
				break;
			}
			switch (AIUnitLib.GetUnitType (unit.ToString ())) {
			case "FIGHTER":
				btnFighter.SetActive (true);
				break;
			case "BOMBER":
				btnBomber.SetActive (true);
				break;
			}
		}
	}
}
