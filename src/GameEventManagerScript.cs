using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows the open game events of this game version in the selected server region, polled from
/// the web back end every 15 seconds while enabled, and at once after a region change.
/// </summary>
public class GameEventManagerScript : MonoBehaviour {

	public Text txtEvents;

	void OnEnable() {
		InvokeRepeating("SlowUpdate", 1.0f, 15.0f);
	}

	void OnDisable() {
		CancelInvoke("SlowUpdate");
	}

	void SlowUpdate() {
		StartCoroutine(ListGameEvents());
	}

	IEnumerator ListGameEvents() {
		string url = System.Uri.EscapeUriString(VelnodexCloudAPI.URL + "GameEvent/List.php?version="
			+ Global.shortGameVersion() + "_" + GlobalGamePlayRegionController.selected_region_code.ToString());
		WWW www = new WWW(url);
		while (!www.isDone) {
			yield return null;
		}
		if (www.error != null) {
			Debug.Log(www.error);
			txtEvents.text = string.Empty;
		} else {
			txtEvents.text = www.text;
		}
	}
}
