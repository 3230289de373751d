using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of an AI unit list. In the Add AI picker a tap adds its unit with a quantity; in the
/// instant-dogfight line-up a tap removes its entry. ApplyFilter hides rows of another country or role.
/// </summary>
public class AIUnitItemController : MonoBehaviour {

	public Text unitItemName;
	public AIUnitLib.AIUnit unit;
	public string type = string.Empty;
	public string country = string.Empty;
	public int count;
	public bool friendly;
	public int index;

	void ApplyFilter (string strFilter)
	{
		if (strFilter != country && strFilter != type) {
			gameObject.SetActive (false);
		}
	}

	public void btnAdd_Click (int quantity)
	{
		FindObjectOfType<Add_AI_PanelController> ().add_AI_Unit (unit, quantity);
	}

	public void btnRemove_Click ()
	{
		FindObjectOfType<InstantDogfightPanelController> ().RemoveAISpawn (friendly, index);
	}
}
