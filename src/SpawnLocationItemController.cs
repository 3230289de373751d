using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the spawn location list; a tap selects its location in the spawn panel above it
/// (sent from the row's parent, since this row's own SelectButton_Click would take it too).
/// </summary>
public class SpawnLocationItemController : MonoBehaviour {

	public Text txtLocName;
	public SpawnLocation spawnLocation;

	public void SelectButton_Click ()
	{
		transform.parent.SendMessageUpwards ("SelectButton_Click", spawnLocation);
	}
}
