using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the spawn location list; a tap selects its location in the spawn panel above it.
/// </summary>
public class SpawnLocationItemController : MonoBehaviour {

	public Text txtLocName;
	public SpawnLocation spawnLocation;

	public void SelectButton_Click ()
	{
		SendMessageUpwards ("SelectButton_Click", spawnLocation);
	}
}
