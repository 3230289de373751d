/*
 * Marks a spawn spot with a public busy flag, initially false.
 */
using UnityEngine;

public class SpawnSpotScript : MonoBehaviour {
	public bool isBusy = false;
}
