using UnityEngine;

/// <summary>
/// The player's supporter subscription level. Billing here grants nothing, so it stays None.
/// </summary>
public class IAP_Subs_Manager : MonoBehaviour {

	public enum SubLevel {
		None,
		Free,
		Bronze
	}

	public static SubLevel currentSubLevel = SubLevel.None;
}
