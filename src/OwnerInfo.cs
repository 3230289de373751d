using UnityEngine;

/// <summary>
/// Who a unit belongs to, shown by the HUD tags and the map.
/// </summary>
public class OwnerInfo : MonoBehaviour {

	public string ownerName = string.Empty;
	public bool appearOnMap;
	public bool showHealthPercent;

	/// <summary>
	/// Sent by PlayerManagerNET with the Photon owner's name when a player's aircraft appears.
	/// </summary>
	void SetOwnerName(string name) {
		ownerName = name;
	}
}
